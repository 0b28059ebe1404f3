// Stand-in for the ByteDance (Pangle) ad SDK (ByteDance.Union): only named as types by src/.
namespace ByteDance.Union
{
    public class AdNative { }
    public class Example { }
}
