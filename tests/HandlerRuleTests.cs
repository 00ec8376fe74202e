/*
 * Checks two handler rules through the app's screens. A feature is blocked only by a Disable of
 * true, and a later false entry can't lift that block. Only inshell USDA certificates get the
 * starred figure and the Excluding Shell footnote. Each test edits one handler's server data
 * before LogIn, then reads the screen in the same way as HandlerJobTests, reusing its OpenGrower.
 */
using System.Linq;
using MIVETIX.DataModels.Read.Handler;
using Xunit;

namespace GarsaLix.Tests
{
    /// <summary>The rules the handler jobs rest on: feature access and the USDA shell footnote.</summary>
    public class HandlerRuleTests
    {
        [Fact]
        public void OnlyATrueDisableBlocksAFeatureAndALaterEntryCannotLiftIt()
        {
            using var s = new Session();
            var orchard = s.Server.State.Data.Handlers.Single(h => h.HandlerID == 1);
            // Feature 3's Disable becomes null, and feature 5 gets a false entry added after its
            // existing ones; the test expects Pool Products to open and Shipment Summary to stay
            // blocked.
            orchard.Features.Single(f => f.GrowerPortalFeatureID == 3).Disable = null;
            orchard.Features.Add(new GrowerFeatureAccess { GrowerPortalFeatureID = 5, Disable = false });
            s.LogIn();

            HandlerJobTests.OpenGrower(s, "Contracts", "C-2024-503");
            var screen = s.Do("tap Pool Products", "wait Seasonal Pool", "wait 3,200");
            Assert.DoesNotContain("Disabled", screen);

            screen = s.Do("back", "wait C-2024-503", "back", "wait Nonpareil 68.69", "tap Reports", "wait Shipment Summary",
                "tap Shipment Summary", "wait Disabled");
            Assert.Contains("Your handler has disabled the feature", screen);
        }

        [Fact]
        public void OnlyInshellCertificatesMarkForeignMaterialExcludingShell()
        {
            using var s = new Session();
            var westside = s.Server.State.Data.Handlers.Single(h => h.HandlerID == 3);
            // Westside's only certificate is shelled. Even with a percent without shell set, it
            // must get no * and no footnote.
            westside.USDACertificates.Single().ForeignMaterialWithoutShellPercent = 0.3m; // a shelled certificate
            s.LogIn();

            var screen = s.Do("tap Westside", "wait West Block", "tap Alvarez Farms", "wait Nonpareil 100", "tap USDAs", "wait USDA-24-8201");
            Assert.Contains("| 1.500% | 0.500% | 1.100% |", screen);
            Assert.DoesNotContain("Excluding Shell", screen);
        }
    }
}
