/*
 * Declares the two attributes that tag model component classes. One carries the component's
 * STMODEL_TYPE and the other the name shown in the editor. Both values are set once through the
 * constructor and are read-only from outside.
 */
using System;

namespace Stars
{
    // 模型组件的类型标记。类名带两个 Attribute：组件上写作 [STModelTypeNameAttribute(..)] 和
    // [STModelTypeNameAttributeAttribute(..)]，两种写法都只能解析到这个名字
    [AttributeUsage(AttributeTargets.Class)]
    public class STModelTypeNameAttributeAttribute : Attribute
    {
        public STModelTypeNameAttributeAttribute(STMODEL_TYPE type)
        {
            ModelType = type;
        }

        /// <summary>
        /// The private setter means only the constructor assigns this, so the type on a tagged
        /// class can't be changed after the attribute is built.
        /// </summary>
        public STMODEL_TYPE ModelType
        {
            get;
            private set;
        }
    }

    // 编辑器里显示的名字
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public class STDisplayNameAttribute : Attribute
    {
        public STDisplayNameAttribute(string name)
        {
            DisplayName = name;
        }

        public string DisplayName
        {
            get;
            private set;
        }
    }
}
