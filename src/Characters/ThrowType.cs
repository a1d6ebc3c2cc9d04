namespace LORVETRO
{
    /// <summary>
    /// 武器扔出样式类型（BasicAttack.throwType，配置数据里的字段，代码没有按值读取）
    /// </summary>
    public enum ThrowType
    {
    }
}
