using UnityEngine;

namespace DragonBones
{
    /**
     * @language zh_CN
     * 骨架代理接口。
     * 用于将骨架连接到显示容器上。
     * @version DragonBones 4.5
     */
    public interface IArmatureProxy : IEventDispatcher<EventObject>
    {
        /**
         * @private
         */
        void DBInit(Armature armature);
        /**
         * @private
         */
        void DBClear();
        /**
         * @private
         */
        void DBUpdate();
        /**
         * @language zh_CN
         * 释放代理。
         * @param disposeProxy 是否同时释放代理的显示容器。
         * @version DragonBones 4.5
         */
        void Dispose(bool disposeProxy);
        /**
         * @language zh_CN
         * 显示容器。
         * @version DragonBones 4.5
         */
        Armature armature { get; }
        /**
         * @language zh_CN
         * 动画。
         * @version DragonBones 4.5
         */
        Animation animation { get; }
    }
}
