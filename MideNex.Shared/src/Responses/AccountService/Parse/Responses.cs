/*
 * Response shapes for user-account calls. The types here share names with AccountService types, so
 * a file importing both namespaces must qualify them. Dates and MemberId are plain strings here,
 * not parsed values.
 */
using System;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.AccountService.Parse
{
    public class BaseResponse
    {
        public string Response { get; set; }
    }

    public class LoginResponse : BaseResponse
    {
        public Guid MemberGuid { get; set; }
        /// <summary>
        /// Two-level map in which each outer key maps to its own set of named boolean flags.
        /// </summary>
        public Dictionary<string, Dictionary<string, bool>> ACL { get; set; }
        public string ObjectId { get; set; }
        public string Email { get; set; }
        public string Username { get; set; }
        public string MemberId { get; set; }
        public string UpdatedAt { get; set; }
        public string CreatedAt { get; set; }
        public string SessionToken { get; set; }
    }

    public class SignupResponse : BaseResponse
    {
        public string ObjectId { get; set; }
        public string CreatedAt { get; set; }
        public string SessionToken { get; set; }
    }

    public class UpdateUserResponse : BaseResponse
    {
        public string UpdatedAt { get; set; }
    }

    public class UserQueryResponse : BaseResponse
    {
        public List<User> Results { get; set; }
    }

    /// <summary>
    /// Lowercase names still bind, because Json.NET matches keys ignoring case.
    /// </summary>
    public class User
    {
        public string objectId { get; set; }
        public string username { get; set; }
    }
}
