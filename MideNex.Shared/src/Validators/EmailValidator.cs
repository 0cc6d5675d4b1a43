/*
 * Checks an email address by handing it to the Fenmenix plugin's own EmailValidator.
 */
using Fenmenix.Plugin.Helpers.Validators;

namespace MideNex.Shared.Validators
{
	public static class EmailValidator
	{
		public static bool IsEmailValid(string email)
		{
			return Fenmenix.Plugin.Helpers.Validators.EmailValidator.IsValidEmail(email);
		}
	}
}
