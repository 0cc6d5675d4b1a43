/*
 * System notification with a title and body text, built on BaseModel.
 */
using MideNex.Shared.Models;

namespace MideNex.Shared
{
    public class SystemNotification : BaseModel
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
