/*
 * Stores a booking in secure storage under one fixed key and reads it back. Reads turn any storage
 * exception into a null result. Writes let storage exceptions reach the caller.
 */
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Shared.Domain.Contracts;
using MideNex.GolfGo.Domain.Contracts.Repositories;
using System;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Shared.Domain.Entities;

namespace MideNex.GolfGo.Infrastructure.Repositories
{
    [RegisterInterfaceAsLazySingleton]
    public class BookingRepository : IBookingRepository
    {
        private readonly IStorageService _storage;
        /// <summary>
        /// Both GetBooking and StoreBooking use this same key, so they address one shared stored
        /// entry.
        /// </summary>
        private const string _bookingKey = "booking";

        public BookingRepository(IStorageService storage)
        {
            _storage = storage;
        }

        public async Task<Booking> GetBooking(int memberId)
        {
            var key = BookingRepository._bookingKey;

            try
            {
                return await _storage.GetObjectAsync<Booking>(key, StorageType.Secure).ConfigureAwait(false);
            }
            catch
            {
                // Any exception from the storage read is swallowed here, so callers must treat
                // null as "no booking available" rather than expect an error.
                return null;
            }            
        }

        public async Task StoreBooking(Booking booking)
        {
            var key = BookingRepository._bookingKey;
            // Unlike the read path, exceptions from the storage write are not caught and propagate
            // to the caller.
            await _storage.InsertObjectAsync(key, booking, StorageType.Secure).ConfigureAwait(false);
        }
    }
}
