/*
 * Covers a whole first start: onboarding, skipping to the introduction, and logging in to the main
 * screen. A later start on the same phone folder then opens the main screen without a new login.
 */
using Xunit;

namespace MideNex.Tests.Jobs
{
    public class StartTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;
        public StartTests(Backend backend) { _backend = backend; }

        [Fact]
        public void FirstStartOnboardsThenLoginReachesTheMainScreenAndTheNextStartStaysLoggedIn()
        {
            var phone = _backend.NewPhone();
            var first = _backend.Run(phone, @"do SkipCommand
do LoginCommand
set EmailAddress jan.devries@mail.example
set Password Golf2026!
do SubmitCommand
OK");
            Assert.Equal("OnBoardingViewModel", first.Top());
            Assert.Equal("IntroductionViewModel", first.After("> do SkipCommand").Top());
            var main = first.After("> do SubmitCommand");
            Assert.Equal("MainViewModel", main.Top());
            Assert.Contains("(ProfileViewModel)", main);

            // With empty input the run only quits, so the top screen shows that the stored login
            // took effect.
            Assert.Equal("MainViewModel", _backend.Run(phone, "").Top());
        }
    }
}
