/*
 * Outcomes of loading comments: success, unsupported, or a missing Sina or Tencent binding.
 */
namespace CydaLin.Cherry.Phone.ViewModels
{
    public enum LoadCommentState
    {
        Success,
        NotSupport,
        NotBindSina,
        NotBindTencent
    }
}
