using UnityEngine;

/// <summary>
/// Sits on every player model prefab. It holds the model's animator and the palm nodes the guns and
/// trails hang from, and picks the model's material for the game scene or the UI.
/// </summary>
public class AvatarControl : MonoBehaviour
{
    [Header("动画")]
    public Animator anim;

    [Header("左手节点")]
    public Transform palmLNode;

    [Header("右手节点")]
    public Transform palmRNode;

    [Header("模型的渲染器")]
    public Renderer bodyRenderer;

    [Header("游戏中的材质")]
    public Material gameMaterial;

    [Header("界面展示的材质")]
    public Material uiMaterial;

    /// <summary>
    /// The running player uses the game material; the skin, result and dialog models use the UI
    /// one. A missing material leaves the renderer as it is.
    /// </summary>
    public void MaterialControl(bool inGame = false)
    {
        Material material = inGame ? gameMaterial : uiMaterial;
        if (bodyRenderer != null && material != null)
        {
            bodyRenderer.material = material;
        }
    }

    /// <summary>
    /// Blends into the named state, e.g. "ChangingRole", "Victory" or "Failure".
    /// </summary>
    public void PlayAnimation_ChangingRole(string state)
    {
        anim.CrossFade(state, 0.1f);
    }

    /// <summary>
    /// Plays the named state from its start and returns the length in seconds of the clip of that
    /// name in the animator's controller, or 0 when there is none.
    /// </summary>
    public float PlayAnimation_ChangingRole_UpVersion(string state)
    {
        anim.Play(state, 0, 0f);
        if (anim.runtimeAnimatorController != null)
        {
            foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips)
            {
                if (clip != null && clip.name == state)
                {
                    return clip.length;
                }
            }
        }
        return 0f;
    }
}
