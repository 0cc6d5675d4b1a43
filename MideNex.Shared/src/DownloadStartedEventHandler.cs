/*
 * Declares the delegate signature for handlers of a download-started event.
 */
using System;

namespace MideNex.Shared
{
    public delegate void DownloadStartedEventHandler(object sender, EventArgs e);
}
