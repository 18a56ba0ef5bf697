/// <summary>
/// 列の配置
/// </summary>
internal enum ColumnAlignment { Left, Center, Right }
