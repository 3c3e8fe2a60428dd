/*
 * Shared enums and one struct used by the DragonBones runtime to tag actions, armature kinds,
 * blend modes, bounding boxes, display kinds, offset modes, sorting, timelines and tweens.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public enum ActionType
    {
        Play = 0,
        Frame = 10,
        Sound = 11
    }

    public enum ArmatureType
    {
        /// <summary>
        /// -1 marks "no type" and leaves 0 for the first real kind; BoundingBoxType and DisplayType
        /// follow the same pattern.
        /// </summary>
        None = -1,
        Armature = 0,
        MovieClip = 1,
        Stage = 2
    }

    public enum BlendMode
    {
        Normal = 0,
        Add = 1,
        Alpha = 2,
        Darken = 3,
        Difference = 4,
        Erase = 5,
        HardLight = 6,
        Invert = 7,
        Layer = 8,
        Lighten = 9,
        Multiply = 10,
        Overlay = 11,
        Screen = 12,
        Subtract = 13
    }

    public enum BoundingBoxType
    {
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2
    }

    /// <summary>
    /// Bundles a proxySlot with a list of Unity CombineInstance entries and a list of UnitySlot
    /// objects, for combining meshes.
    /// </summary>
    public struct CombineMeshInfo
    {
        public UnitySlot proxySlot;
        public List<CombineInstance> combines;
        public List<UnitySlot> slots;
    }

    public enum DisplayType
    {
        None = -1,
        Image = 0,
        Armature = 1,
        Mesh = 2,
        BoundingBox = 3,
        Path = 4
    }

    public enum OffsetMode
    {
        None = 0,
        Additive = 1,
        Override = 2
    }

    /// <summary>
    /// Each value is a separate bit, so codes can be OR-ed together. For example, Left | Top gives
    /// 5, and InSide (0) means no bit is set.
    /// </summary>
    internal enum OutCode
    {
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }

    public enum SortingMode
    {
        SortByZ = 0,
        SortByOrder = 1
    }

    /// <summary>
    /// Values are grouped by tens: 0–1 armature-wide, 10–13 bone, 20–22 slot, 30 IK constraint and
    /// 40–41 animation.
    /// </summary>
    public enum TimelineType
    {
        Action = 0,
        ZOrder = 1,
        BoneAll = 10,
        BoneTranslate = 11,
        BoneRotate = 12,
        BoneScale = 13,
        SlotDisplay = 20,
        SlotColor = 21,
        SlotDeform = 22,
        IKConstraint = 30,
        AnimationTime = 40,
        AnimationWeight = 41
    }

    internal enum TweenState
    {
        None = 0,
        Once = 1,
        Always = 2
    }

    public enum TweenType
    {
        None = 0,
        Line = 1,
        Curve = 2,
        QuadIn = 3,
        QuadOut = 4,
        QuadInOut = 5
    }
}
