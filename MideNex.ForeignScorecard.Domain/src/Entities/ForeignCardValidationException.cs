/*
 * Exception that carries a list of FluentValidation failures and an optional numeric error code,
 * both set by the constructor.
 */
using FluentValidation.Results;
using System;
using System.Collections.Generic;

namespace MideNex.ForeignScorecard.Domain.Entities
{
    public class ForeignCardValidationException : Exception
    {
        public readonly IList<ValidationFailure> Rules;
        /// <summary>
        /// Stays null unless a code is passed in or set later.
        /// </summary>
        public int? ErrorCode { get; set; }

        public ForeignCardValidationException(IList<ValidationFailure> rules, int? errorCode = null)
        {
            Rules = rules;
            ErrorCode = errorCode;
        }
    }
}
