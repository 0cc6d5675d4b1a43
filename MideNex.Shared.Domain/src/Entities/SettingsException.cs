/*
 * Parameterless exception type carrying no custom message or data.
 */
using System;

namespace MideNex.Shared.Domain.Entities
{
    public class SettingsException : Exception
    {
        public SettingsException()
        {
        }
    }
}
