using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using CydaLin.Cherry.OpenAPI.Sina;
using CydaLin.Cherry.OpenAPI.Tencent;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// 新手引导，显示登录，搜索
    /// </summary>
    public enum UserWizardState
    {
        /// <summary>
        /// 显示登录，搜索
        /// </summary>
        LoginOrSearch,
        /// <summary>
        /// 显示感兴趣的栏目
        /// </summary>
        InterestedSecion
    }
}
