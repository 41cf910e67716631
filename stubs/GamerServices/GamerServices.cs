// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox Live sign-in, trial licence and
// marketplace), which MonoGame does not have. It is not a rebuild of those services: nobody is
// signed in, nothing can be bought, there is no guide overlay, and the licence answers unpaid
// (trial). Only a test's own call, through the internal setter, may mark the title bought.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>Kept only for the caller; it never changes the licence.</summary>
        public static bool SimulateTrialMode { get; set; }

        /// <summary>True: the licence here is always a trial.</summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>There is no system guide overlay.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>There is no marketplace: nothing opens.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class SignedInGamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        public bool IsSignedInToLive
        {
            get { return false; }
        }
    }

    public class SignedInGamerCollection
    {
        /// <summary>Nobody is signed in on any pad.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
