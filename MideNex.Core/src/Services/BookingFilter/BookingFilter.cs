/*
 * Holds the user's booking search choices and turns them into a booking. Each fluent Add method
 * sets one field and returns the same instance so calls can chain, and AddCourse and
 * AddExpectedPlayers also update TrackingProperties. CreateBookingForMember builds a player from a
 * profile, then UpdateExistingBooking copies the course, date, holes and tee loops into the
 * booking. BookingFilterService keeps one filter instance and creates it on first read, so code
 * that reads through the same service instance shares the same choices.
 */
using MideNex.GolfGo.Domain.Entities;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.GolfGo.Domain.Entitites.Enums;
using System;
using System.Collections.Generic;
using MideNex.GolfGo.Domain.Entities.TeeTimes;
using MideNex.Shared.Domain.Entities;
using MideNex.Shared.Models;
using MideNex.Shared.Models.TeeTimes;
using Course = MideNex.GolfGo.Domain.Entities.Course;
using TeeTime = MideNex.GolfGo.Domain.Entities.TeeTimes.TeeTime;
using MideNex.Common.Attributes;
using MideNex.Interfaces;

namespace MideNex.Services.BookingFilter
{
    public class BookingFilter
    {
        public Course Course { get; private set; }
        public Loop Loop { get; private set; }
        public Holes Holes { get; private set; } = Holes.NineHoles;
        public Players ExpectedPlayers { get; private set; } = Players.OnePlayer;
        public PartOfDay PartOfDay { get; private set; } = PartOfDay.Full;
        public DateTime Date { get; set; } = DateTime.Today;
        public decimal Price { get; private set; }
        public bool IsExclusive { get; private set; }

        //tracking
        public Dictionary<string, string> TrackingProperties = new Dictionary<string, string>();
        
        public BookingFilter()
        {
            //defaults
            TrackingProperties["amount_of_players"] = (1).ToString();
        }

        public BookingFilter AddPartOfDay(PartOfDay partOfDay)
        {
            PartOfDay = partOfDay;
            return this;
        }

        public BookingFilter AddLoop(Loop loop)
        {
            Loop = loop;
            return this;
        }

        public BookingFilter AddCourse(Course course)
        {
            Course = course;

            // A null course clears Course but leaves the previous course_name and promotion_name
            // values in place.
            if (Course != null)
            {
                TrackingProperties["promotion_name"] = course.Name;
                TrackingProperties["course_name"] = course.Name;
            }

            return this;
        }

        public BookingFilter AddHoles(Holes holes)
        {
            Holes = holes;
            return this;
        }

        public BookingFilter AddExpectedPlayers(Players players)
        {
            ExpectedPlayers = players;
            // Stores the enum's integer value as text, replacing the value seeded by the
            // constructor.
            TrackingProperties["amount_of_players"] = ((int)players).ToString();
            return this;
        }

        public BookingFilter AddDate(DateTime date)
        {
            Date = date;
            return this;
        }

        public BookingFilter AddPrice(decimal price)
        {
            Price = price;
            return this;
        }

        public BookingFilter AddExclusive(bool exclusive)
        {
            IsExclusive = exclusive;
            return this;
        }

        public void ResetLoop()
        {
            Loop = null;
        }

        public Booking CreateBookingForMember(Profile profile, TeeTime tee)
        {
            // Precondition: profile must be a PutProfile, otherwise the casts throw
            // InvalidCastException.
            var player = new Player(((PutProfile)profile).MemberId, profile.FullName, ((PutProfile)profile).City, profile.PhotoUrl);
            var booking = new Booking(player);

            return UpdateExistingBooking(booking, tee);
        }

        /// <summary>
        /// Fills the booking model of the filter with the correct course/date/holes/loops
        /// </summary>
        public Booking UpdateExistingBooking(Booking booking, TeeTime tee)
        {
            // Precondition: Course must have been set through AddCourse, because its CourseNumber
            // is read here.
            booking.AddCourse(Course.CourseNumber);
            // Takes the day from the filter and the time from the tee, with seconds set to zero;
            // for example, a tee time of 14:35 gives 14:35:00 on the filter's Date.
            booking.AddDate(new DateTime(Date.Year, Date.Month, Date.Day,tee.Time.Hours,tee.Time.Minutes,0));
            booking.AddHoles(Holes);
            // The loops come from the tee time, not from the filter's own Loop property.
            booking.AddLoops(tee.Loops);

            return booking;
        }
    }

    [RegisterInterfaceAsLazySingleton]
    public class BookingFilterService : IBookingFilterService
    {
        private BookingFilter _filter;

        public BookingFilter BookingFilter
        {
            get
            {
                // Creates the filter on first read; assigning null through the setter makes the
                // next read start a fresh filter with its defaults.
                if (_filter == null)
                {
                    _filter = new BookingFilter();
                }

                return _filter;
            }
            set
            {
                _filter = value;
            }
        }
    }
}
