/*
 * Hosts a CRD royalty-report importer as an IMBDM_Import plug-in. The view and the
 * NoMboTransformation and Async settings all read from or write to the shared Controller.Instance,
 * so every plug-in object works on the same controller state. ImportedObjects always returns null.
 */
using DevFsFunctions.Events;
using MBDM_PluginContract;
using MBOClassRepresentation;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CrdParserPlugin
{
    public class CrdImportPlugin : IMBDM_Import
    {
        public CrdImportPlugin()
        {
            // This goes through the property setter, so creating a plug-in resets the shared
            // controller's flag to false.
            NoMboTransformation = false;
        }
        #region IMBDM_Import

        public UserControl View => Controller.Instance.CrdImportUI;

        public IEnumerable<ItemBase> ImportedObjects => null;

        public string Name => "CrdImportPlugin";

        /// <summary>
        /// TryFindResource yields null for a missing key, and the as-cast yields null for a
        /// non-image, so callers can receive null.
        /// </summary>
        public ImageSource ImageSource => Application.Current.TryFindResource("notfoundDrawingImage") as ImageSource;

        /// <summary>
        /// A new set is built on every read, so changes a caller makes to it are not kept.
        /// </summary>
        public HashSet<string> Tags => new HashSet<string> { "society", "royalties" };

        public string Description => "Reads CRD files. These are Royalty Reports in the CISAC-specidfied EDI format 'CRD'";

        public event EventHandler<EventArgs<bool>> ReadyStateChange;

        public bool NoMboTransformation { get => Controller.Instance.NoMboTransformation; set => Controller.Instance.NoMboTransformation = value; }

        public void ShowFeedbackWindow(string message = "", string details = "")
        {
            Controller.Instance.ShowFeedbackWindow(message, details);
        }

        public bool Async { get => Controller.Instance.Async; set => Controller.Instance.Async = value; }

        #endregion
    }
}
