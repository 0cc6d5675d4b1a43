/*
 * Models a booking as a mutable builder. A caller starts from the booker, then chains the Add and
 * Set methods, each returning the same instance, to fill in the course, date, loops, holes, phone
 * number and consent. Added players are kept apart from the booker, the cap of four counts both,
 * and AllPlayers joins them. A private constructor lets Newtonsoft.Json rebuild a booking from its
 * scalar values, loops and booker. Player rule violations throw BookingException.
 */
using MideNex.GolfGo.Domain.Entitites.Enums;
using MideNex.Shared.Domain.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MideNex.GolfGo.Domain.Entitites.Booking
{
    public class Booking
    {
        /// <summary>
        /// The limit counts the booker, so at most three players can be added.
        /// </summary>
        const int _maxPlayers = 4;

        [JsonConstructor]
        private Booking(int courseNumber, List<int> loopNumbers,  Holes holes,  Player booker, string phoneNumber, bool consent, DateTime date)
        {
            this.CourseNumber = courseNumber;
            this.LoopNumbers = loopNumbers;
            this.Booker = booker;
            this.Date = date;
            this.PhoneNumber = phoneNumber;
            this.Consent = consent;
            this.Holes = holes;
        }

        public Booking(Player booker)
        {
            this.Booker = booker;
        }

        /// <summary>
        /// sets our required consent for membersdata
        /// </summary>
        public Booking SetConsent(bool consent)
        {
            this.Consent = consent;
            return this;
        }

        public Booking AddPhoneNumber(string phoneNumber)
        {
            this.PhoneNumber = phoneNumber;
            return this;
        }

        public Booking AddHoles(Holes holes)
        {
            this.Holes = holes;
            return this;
        }

        public Booking AddCourse(int courseNumber)
        {
            this.CourseNumber = courseNumber;
            return this;
        }

        public int CourseNumber { get; private set; }

        public DateTime Date { get; private set; }

        public List<int> LoopNumbers { get; private set; } = new List<int>();

        public List<Player> AddedPlayers { get; private set; } = new List<Player>();

        public Holes Holes { get; private set; }

        public Player Booker { get; internal set; }

        public string PhoneNumber { get; private set; }
        public bool Consent { get; private set; }

        /// <summary>
        /// Builds a fresh list on each read with the added players first and the booker last, so
        /// changing the returned list never changes the booking.
        /// </summary>
        public List<Player> AllPlayers => new List<Player>(this.AddedPlayers) { this.Booker };

        public void RemovePlayer(Player player)
        {
            // Membership is checked with Player's Equals, so removing a player that is not found
            // throws instead of doing nothing.
            if (!this.AddedPlayers.Contains(player))
                throw new BookingException("unable to remove unknown player");

            this.AddedPlayers.Remove(player);
        }

        /// <summary>
        /// sets the loopnumbers which are part of the booking
        /// </summary>
        public Booking AddLoops(List<int> loopNumbers)
        {
            // Stores the caller's list reference itself, so later changes to that list show up in
            // the booking.
            this.LoopNumbers = loopNumbers;
            return this;
        }

        /// <summary>
        /// One is added for the booker, so with 2 added players 3 &lt; 4 allows another, and with 3
        /// added players 4 &lt; 4 refuses.
        /// </summary>
        public bool CanAddPlayer => this.AddedPlayers.Count + 1 < _maxPlayers;

        /// <summary>
        /// adds al players who'll be part of the booking (with complete profile data)
        /// </summary>
        public Booking AddPlayer(Player player)
        {
            // The duplicate check runs before the capacity check, so adding an existing player to
            // a full booking reports "player already added".
            if (this.AddedPlayers.Contains(player))
                throw new BookingException("player already added");

            if (!this.CanAddPlayer)
                throw new BookingException("max reached");

            this.AddedPlayers.Add(player);

            return this;
        }

        public Booking AddDate(DateTime date)
        {
            this.Date = date;
            return this;
        }

        public void ResetLoop()
        {
            // Assigns a new empty list rather than clearing, so a list earlier passed to AddLoops
            // is left untouched.
            this.LoopNumbers = new List<int>();
        }
    }
}
