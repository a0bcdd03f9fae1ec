// Stand-in for the host program's plug-in contract (the assembly that the host hands its import
// plug-ins). It holds only the members that CrdImportPlugin implements; the real host is not part
// of this repository.
using DevFsFunctions.Events;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace MBDM_PluginContract
{
    /// <summary>
    /// An import plug-in as the host program sees it.
    /// </summary>
    public interface IMBDM_Import
    {
        UserControl View { get; }

        IEnumerable<MBOClassRepresentation.ItemBase> ImportedObjects { get; }

        string Name { get; }

        ImageSource ImageSource { get; }

        HashSet<string> Tags { get; }

        string Description { get; }

        event EventHandler<EventArgs<bool>> ReadyStateChange;

        bool NoMboTransformation { get; set; }

        void ShowFeedbackWindow(string message = "", string details = "");

        bool Async { get; set; }
    }
}
