// Stand-in for Spine's skeleton (spine-csharp): Spine.Skeleton, Bone, BoneData and Skin. Bones are
// made on demand by FindBone and kept; their setup rotation (Data.Rotation) and world position
// (WorldX/WorldY) are 0 until the host sets them.
using System.Collections.Generic;

namespace Spine
{
    public class BoneData
    {
        public float rotation;
        public float Rotation { get => rotation; set => rotation = value; }
    }

    public class Bone
    {
        public float rotation;
        public Bone(BoneData data) { Data = data; rotation = data.rotation; }
        public BoneData Data { get; }
        public float Rotation { get => rotation; set => rotation = value; }
        public float WorldX { get; set; }
        public float WorldY { get; set; }
    }

    public class Skin
    {
        public readonly string name;
        public Skin(string name) { this.name = name; }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();

        public Skin skin { get; private set; } = new Skin("default");

        public Bone FindBone(string boneName)
        {
            if (!bones.TryGetValue(boneName, out Bone bone)) bones[boneName] = bone = new Bone(new BoneData());
            return bone;
        }

        public void SetSkin(string skinName) { skin = new Skin(skinName); }

        public void SetToSetupPose() { SetBonesToSetupPose(); }

        public void SetBonesToSetupPose()
        {
            foreach (Bone b in bones.Values) b.rotation = b.Data.rotation;
        }
    }
}
