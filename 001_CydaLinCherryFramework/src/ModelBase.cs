using System.Runtime.Serialization;

namespace CydaLin.Cherry.Framework
{
    /// <summary>
    /// 数据实体基类：与 <see cref="ContextBase{TModel}"/> 相同的属性改变通知。
    /// </summary>
    /// <typeparam name="TModel">
    /// 数据实体类型。
    /// </typeparam>
    [DataContract]
    public class ModelBase<TModel> : ContextBase<TModel>
    {
    }
}
