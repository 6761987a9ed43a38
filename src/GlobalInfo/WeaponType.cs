namespace GlobalInfo
{
		/// <summary>
		/// The weapons a mission can hand the player; MainGameInfo.currentWeaponType holds one.
		/// </summary>
		public enum WeaponType
		{
				M4,
				Grenade,
				Ak47,
				RPG,
				Aoc,
				White_Eage,
				Gattling
		}
}
