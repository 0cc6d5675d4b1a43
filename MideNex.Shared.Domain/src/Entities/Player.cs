/*
 * Holds a player's id, name, city, photo URL and optional type, which only the constructors and
 * AddPlayerType can set; equality compares id and name.
 */
using Newtonsoft.Json;
using System;

namespace MideNex.Shared.Domain.Entities
{
    public class Player : IEquatable<Player>
    {
        public int Id { get; private set; }

        public string Name { get; private set; }

        public string PhotoUrl { get; private set; }

        public string City { get; private set; }

        public PlayerType? PlayerType { get; private set; }

        public Player(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Newtonsoft.Json calls this constructor when deserializing, which fills the private
        /// setters.
        /// </summary>
        [JsonConstructor]
        public Player(int id, string name, string city, string photoUrl, PlayerType? playerType = null) : this(id)
        {
            Name = name;
            City = city;
            PhotoUrl = photoUrl;
            PlayerType = playerType;
        }

        /// <summary>
        /// Id stays 0 here.
        /// </summary>
        public Player(string name)
        {
            Name = name;
        }

        public void AddPlayerType(PlayerType playerType)
            => PlayerType = playerType;

        /// <summary>
        /// City, photo and type are ignored, so two players built from the same name compare equal.
        /// </summary>
        public bool Equals(Player other) =>
            other != null && Id.Equals(other.Id) && string.Equals(Name, other.Name);
    }
}
