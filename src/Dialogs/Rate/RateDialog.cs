/*
 * Rate opens the rating page through the parent CommonScene, then closes the dialog.
 */
using Branovia.FindCommon.Scenes;

namespace Branovia.FindCommon.Dialogs.Rate
{
    public class RateDialog : Dialog
    {
        public void Rate()
        {
            GetComponentInParent<CommonScene>().OpenRatePage();
            Hide();
        }
    }
}
