using UnityEngine;

namespace DragonBones
{
    /**
     * @language zh_CN
     * 动画混合淡出方式。
     * @see DragonBones.AnimationData
     * @see DragonBones.AnimationState
     * @version DragonBones 4.5
     */
    public enum AnimationFadeOutMode
    {
        /**
         * @language zh_CN
         * 不淡出动画。
         * @version DragonBones 4.5
         */
        None = 0,
        /**
         * @language zh_CN
         * 淡出同层的动画。
         * @version DragonBones 4.5
         */
        SameLayer = 1,
        /**
         * @language zh_CN
         * 淡出同组的动画。
         * @version DragonBones 4.5
         */
        SameGroup = 2,
        /**
         * @language zh_CN
         * 淡出同层并且同组的动画。
         * @version DragonBones 4.5
         */
        SameLayerAndGroup = 3,
        /**
         * @language zh_CN
         * 淡出所有动画。
         * @version DragonBones 4.5
         */
        All = 4,
        /**
         * @language zh_CN
         * 不淡出动画，并替换同名动画。
         * @version DragonBones 5.2
         */
        Single = 5
    }
}
