using System;

namespace ELLEDEX
{
	namespace PluginProps
	{
		// Spécifie la nature de la publicité 
		[FlagsAttribute]
		public enum AdType
		{
			//320x50
			BANNER = 1,
			//300x250
			SQUARE = 2,
			//728x90
			LEADERBOARD = 3,
			//320x100
			LARGEBANNER = 4,
			//320x50
			SMARTBANNER = 5
		};
		
		// Spécifie la position de la pub sur l'écran 
		[FlagsAttribute]
		public enum AdPos
		{
			/// <summary>
			/// Positions are separate bits and combine, e.g. TOP | LEFT = 3.
			/// </summary>
			LEFT = 1,
			TOP = 2,
			RIGHT = 4,
			BOTTOM = 8,
			CENTER_VERTICAL = 16,
			CENTER_HORIZONTAL = 32,
			CENTER = 64
		};
		
		// Différentes réponses possibles des achats in-app.
		public enum InAppType
		{
			/// <summary>
			/// InAppNoPayment is 0, the default.
			/// </summary>
			InAppNoPayment,
			InAppNoWantToBuy,
			InAppWantToBuy,
			InAppFailed,
			InAppRestored,
			InAppRestoredFailed,
			InAppBuyed,
			InAppRefound
		}
		
		// Contient toutes les caractéristiques de comparaison de temps pour les notifications.
		[FlagsAttribute]
		public enum CalendarUnit
		{
			/// <summary>
			/// Single bits from Year 4 to Week 256, so Day | Hour = 48.
			/// </summary>
			Year = 1 << 2,
			Month = 1 << 3,
			Day = 1 << 4,
			Hour = 1 << 5,
			Minute = 1 << 6,
			Second = 1 << 7,
			Week = 1 << 8
		};
	}
}
