// Stand-in for the DragonBones Unity runtime: the armature (slots by name), its events, and the
// types src/DragonBones names (WorldClock, UnitySlot, UnityEngine.CombineInstance) as bare shells.
using System.Collections.Generic;

namespace DragonBones
{
    public class Armature
    {
        readonly UnityArmatureComponent owner;
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        internal Armature(UnityArmatureComponent owner) { this.owner = owner; }

        // A slot the scene gave the armature (UnityArmatureComponent.slotNames), else null.
        public Slot GetSlot(string name)
        {
            Slot slot;
            if (!slots.TryGetValue(name, out slot) && owner.slotNames.Contains(name))
                slots[name] = slot = new UnitySlot();
            return slot;
        }
    }

    public abstract class Slot
    {
        public string displayController; // a name set here keeps animations off the slot's display
        public int displayIndex;
    }

    public class UnitySlot : Slot
    {
    }

    public class EventObject
    {
        public const string COMPLETE = "complete";
        public AnimationState animationState;
    }

    public class WorldClock
    {
    }
}

namespace UnityEngine
{
    public struct CombineInstance
    {
    }
}
