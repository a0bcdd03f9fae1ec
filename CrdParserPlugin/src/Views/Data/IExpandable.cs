/*
 * Contract for objects that raise ExpanderOpened and can close their expander.
 */
using System;

namespace CrdParserPlugin.Views.Data
{
    public interface IExpandable
    {
        event EventHandler ExpanderOpened;

        void CloseExpander();
    }
}
