/*
 * Storage partitions; System has value 0 and is the default throughout IStorageService.
 */
namespace MideNex.Shared.Domain.Entities
{
    public enum StorageType
    {
        System,
        App,
        Secure
    }
}
