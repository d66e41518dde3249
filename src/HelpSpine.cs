using Spine.Unity;
using UnityEngine;

/// <summary>
/// Sits on each hero body prefab, beside its SkeletonAnimation, and puts a gun into the hero's hands.
/// </summary>
public class HelpSpine : MonoBehaviour
{
    public void changeSung(int id)
    {
        GetComponent<SkeletonAnimation>().skeleton.SetAttachment("gun", "gun" + id);
    }
}
