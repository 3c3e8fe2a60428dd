using UnityEngine;

namespace DragonBones
{
    /**
     * @language zh_CN
     * 心跳时钟接口，用于更新需要帧更新的对象，如 Armature。
     * @see DragonBones.Armature
     * @version DragonBones 3.0
     */
    public interface IAnimatable
    {
        /// <summary>
        /// Advances this object by the elapsed time passed in.
        /// </summary>
        void AdvanceTime(float passedTime);
        /**
         * @language zh_CN
         * WorldClock 实例。
         * @version DragonBones 5.7
         */
        WorldClock clock { get; set; }
    }
}
