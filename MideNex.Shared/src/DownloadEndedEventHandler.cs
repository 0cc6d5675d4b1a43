/*
 * Declares the delegate signature for handlers of a download-ended event.
 */
using System;

namespace MideNex.Shared
{
    public delegate void DownloadEndedEventHandler(object sender, EventArgs e);
}
