/*
 * Base for models that share an integer Id; each derived type inherits it.
 */
namespace MideNex.Shared.Models
{
    public class BaseModel
    {
        public int Id { get; set; }
    }
}
