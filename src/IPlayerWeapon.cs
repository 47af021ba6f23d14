/// <summary>
/// Contract for a weapon the player carries, used on that player.
/// </summary>
public interface IPlayerWeapon {
	void UseWeapon(Player player);
}
