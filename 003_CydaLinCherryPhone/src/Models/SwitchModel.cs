/*
 * Lists view states numbered 0 to 5, including two in-progress switching states.
 */
namespace CydaLin.Cherry.Phone.Models
{
    public enum SwitchModel
    {
        UserWizard = 0,
        Cover = 1,
        MainPage = 2,
        CoverDelta = 3,
        SwitchingToCover = 4,
        SwitchingToMainPage = 5
    }
}
