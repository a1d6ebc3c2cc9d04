namespace Stars
{
    // 组件操作的基类（STObjectResource 继承），本身没有成员
    public class ComponentOperation
    {
    }
}
