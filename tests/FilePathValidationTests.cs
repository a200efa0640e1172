/*
 * Checks which profile names pass the file-character check: letters, digits and spaces pass, while
 * a slash or an embedded NUL character fails.
 */
using Infrastructure.Libraries;
using Xunit;

namespace LEDManager.Tests
{
    public class FilePathValidationTests
    {
        [Fact]
        public void AProfileNameIsRefusedWhenItHoldsAnInvalidFileCharacter()
        {
            Assert.True(FilePathValidation.ValidFileChars("Gaming night 2"));
            Assert.False(FilePathValidation.ValidFileChars("work/home"));
            Assert.False(FilePathValidation.ValidFileChars("a\0b"));
        }
    }
}
