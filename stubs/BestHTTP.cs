// Stand-in for the BestHTTP library: src/ only names the namespace in a `using`, which needs
// at least one type in it to compile.
namespace BestHTTP
{
    internal class Placeholder { }
}
