/*
 * Outcomes of submitting a comment; adds NotLogin to the binding failures.
 */
namespace CydaLin.Cherry.Phone.ViewModels
{
    public enum SubmitCommentState
    {
        Success,
        NotSupport,
        NotBindSina,
        NotBindTencent,
        NotLogin
    }
}
