/// <summary>
/// Achievements enumeration. Contains all the games achievements.
/// </summary>
public enum ACH {
	/// <summary>
	/// Values are explicit and run without gaps from 0 to 30, so each name keeps its number even if
	/// members are reordered; changing a value changes what any stored or cast integer means.
	/// </summary>
	Find_your_first_heart = 0,
	Collect_all_the_Magmacoins_in_a_level = 1,
	Find_your_first_key = 2,
	Find_all_the_keys_of_the_game = 3,
	Finish_a_level_without_hit_an_enemy = 4,
	Suppress_50_Squares = 5,
	/// <summary>
	/// Counter achievements come in threshold steps, such as 100 and 1000 jumps, 1 and 10 km, or
	/// 10, 50 and 100 chests.
	/// </summary>
	Suppress_50_Triangles = 6,
	Suppress_50_Rectangles = 7,
	Recolt_5_hats = 8,
	Buy_a_skin = 9,
	Finish_a_level_without_being_hit = 10,
	Finish_a_level_without_shooting = 11,
	Jump_100_times = 12,
	Jump_1000_times = 13,
	Walk_1_km = 14,
	Walk_10_km = 15,
	Waste_10_lifes = 16,
	Waste_100_lifes = 17,
	Buy_10_skin = 18,
	Open_an_empty_chest = 19,
	Open_10_chests = 20,
	Open_50_chests = 21,
	Open_100_chests = 22,
	Activate_10_Switch = 23,
	Activate_100_Switches = 24,
	Go_Out_From_Lava = 25,
	Make_A_Combo = 26,
	Have_More_Than_5000_Coins = 27,
	Suppress_50_Flying_Square = 28,
	find_A_Hidden_Wall = 29,
	find_10_Hidden_Wall = 30,
}
