// The namespace of the profile parts' UI (ProfilePlayers.cs, ProfileUpgrades.cs: using UI).
namespace UI
{
}
