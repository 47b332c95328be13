using System.Collections.Generic;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
namespace DRAVEVIO.SolbeBex.Installer.Setup
{
    /// <summary>
    /// This class handles Pages in Setup Wizard
    /// </summary>
    public class WizardPagesList : CustomList<AbstractPageModel>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardPagesList"/> class.
        /// </summary>
        public WizardPagesList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardPagesList"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public WizardPagesList(IEnumerable<AbstractPageModel> collection)
            : base(collection)
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Moves to the previous model and updates its page type.
        /// </summary>
        /// <returns>The result of the base move.</returns>
        public override bool MoveBack()
        {
            // Only the page type is refreshed on the way back; the page keeps the PreviousModel it
            // got when it was entered.
            bool keepBack = base.MoveBack();
            this.UpdatePageType();
            return keepBack;
        }

        /// <summary>
        /// Moves to the next model and updates its page type and previous model.
        /// </summary>
        /// <returns>The result of the base move.</returns>
        public override bool MoveNext()
        {
            bool keepGoing = base.MoveNext();
            this.UpdatePageType();
            // The page just left is the one before the new current index, e.g. moving from 2 to 3
            // links page 3 to page 2.
            this.UpdatePreviousModel(CurrentIndex - 1);
            return keepGoing;
        }

        /// <summary>
        /// Updates the page.
        /// </summary>
        /// <param name="fromIndex">From index.</param>
        public void MovetoPage(int fromIndex)
        {
            // The previous model comes from fromIndex, so after a jump it can be a page that is
            // not adjacent to the current one.
            this.UpdatePageType();
            this.UpdatePreviousModel(fromIndex);
        }

        /// <summary>
        /// Updates the type of the page.
        /// </summary>
        private void UpdatePageType()
        {
            if (this.Current != null)
            {
                // Checks run in order: the first page is always the intro page, and the download
                // and processing flags win over being the last page.
                if (this.CurrentIndex == 0)
                {
                    this.Current.PageType = WizardPageType.Start;
                }
                else if (this.Current.IsDownloadPage)
                {
                    this.Current.PageType = WizardPageType.Download;
                }
                else if (this.Current.IsProcessingPage)
                {
                    this.Current.PageType = WizardPageType.Processing;
                }
                else if (this.Current.IsProcessingUninstallPage)
                {
                    this.Current.PageType = WizardPageType.ProcessingUninstall;
                }
                else if ((this.Count - 1) == this.CurrentIndex)
                {
                    this.Current.PageType = WizardPageType.Finish;
                }
                else
                {
                    this.Current.PageType = WizardPageType.Intermediate;
                }
            }
        }
        /// <summary>
        /// Updates the previous model.
        /// </summary>
        /// <param name="prevIndex">Index of the previous.</param>
        private void UpdatePreviousModel(int prevIndex)
        {
            if (this.Current != null)
            {
                // The first page has no previous model, so prevIndex is never read there.
                if (this.CurrentIndex == 0)
                {
                    this.Current.PreviousModel = null;
                }
                else
                {

                    this.Current.PreviousModel = this[prevIndex];
                }
            }
        }
        #endregion

    }
}
