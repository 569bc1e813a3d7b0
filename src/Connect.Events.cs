using System;

namespace AutomaticPartsID
{
    public partial class Connect
    {
        /// <summary>
        /// Follows the host's documents, so the menu item is enabled only while the active document
        /// is one the dialog can work on.
        /// </summary>
        void SignToAppEvents()
        {
            spinfireProApp.DocumentOpened += new Action(OpenSpinFireProfessionalWorkspace);
            spinfireProApp.DocumentClosed += new Action(CloseSpinFireProfessionalWorkspace);
        }
    }
}
