using System;
using Microsoft.Phone.Controls;

namespace CydaLin.Cherry.Framework
{
  /// <summary>
  /// 提供UI对象导航服务的基类。
  /// </summary>  
  public interface INavigationService
  {
    /// <summary>
    /// 获取一个值，该值指示是否将返回导航历史记录中的上一个条目。
    /// </summary>
    bool CanGoBack { get; }
    /// <summary>
    /// This is the URI of the page currently shown.
    /// </summary>
    Uri CurrentSource { get; }
    /// <summary>
    /// 导航到指定的UriParameter
    /// </summary>
    /// <param name="source">指示要导航到的 URI</param>
    bool Navigate(Uri source);
    /// <summary>
    /// 返回到导航回退列表中的后续项
    /// </summary>
    void GoBack();

    /// <summary>
    /// Removes the most recent entry from the back stack.
    /// </summary>
    void RemoveBackEntry();
    /// <summary>
    /// 清除返回记录
    /// </summary>
    void ClearBackStack();

    /// <summary>
    /// 返回到导航回退列表中的第一项
    /// 
    /// 返回Page如:Mainpage（如果导航记录只有两次）
    ///           (Mainpage,LoginPAge,Mainpage)
    /// 
    /// </summary>
    void BackToFirstPage();
  }
}
