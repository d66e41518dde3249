// Stand-in for the Spine runtime's skeleton animation. It is no rebuild of Spine: nothing is
// animated or drawn, the skeleton only keeps the attachment set on each slot.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        private readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        public void SetAttachment(string slotName, string attachmentName)
        {
            attachments[slotName] = attachmentName;
        }

        /// <summary>The attachment on slotName, for the host to show.</summary>
        public string GetAttachment(string slotName)
        {
            return attachments.TryGetValue(slotName, out string name) ? name : null;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton;

        /// <summary>Each instance builds its own skeleton when it wakes.</summary>
        private void Awake()
        {
            skeleton = new Skeleton();
        }
    }
}
