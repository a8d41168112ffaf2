/*
 * Checks that IkonyUtils turns pack URIs of bundled images into images, returns null for an
 * address with no resource, and keys its Icons map by lower-case extension.
 */
using prinevo;
using Xunit;

namespace tests
{
    public class PrinevoTests
    {
        [Fact]
        public void GetImageFindsTheResourceOfAnAddressWhateverItsExtension()
        {
            Assert.NotNull(IkonyUtils.getImage(IkonyUtils.IKONA_REPOZYTORIUM_FOLDER));
            Assert.NotNull(IkonyUtils.getImage(IkonyUtils.IKONA_KEYWORD_CAN_ANALYSE));
        }

        [Fact]
        public void GetImageGivesNullForAnAddressWithoutResource()
        {
            Assert.Null(IkonyUtils.getImage("pack://application:,,,/prinevo;component/images/brak.png"));
        }

        [Fact]
        public void IconsMapLowerCaseExtensionsOnly()
        {
            IkonyUtils ikony = new IkonyUtils();

            Assert.Equal(IkonyUtils.IKONA_REPOZYTORIUM_ROZSZERZENIE_PDF, ikony.Icons["pdf"]);
            // The upper-case key gives null rather than an exception, so an extension must be
            // lower-cased before lookup.
            Assert.Null(ikony.Icons["PDF"]);
        }
    }
}
