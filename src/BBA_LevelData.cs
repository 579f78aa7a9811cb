/// <summary>
/// Holds one level's header (name, background, music, block count) and its block array, and
/// converts them to and from a binary stream. The static Version is shared with every BBA_Bloc
/// reader and writer. OnSave sets it to LATEST_VERSION before writing it, while OnLoad expects the
/// caller to have read and stored it first. Saving writes SWITCH blocks first, then PLATFORM_BREAK
/// blocks, then all others, and loading keeps stream order. GetAtXY finds a block by its truncated
/// integer position.
/// </summary>
public class BBA_LevelData {

	public const int VERSION_0                      = 0;
	public const int VERSION_1                      = 1;
	public const int VERSION_2                      = 2;
	public const int VERSION_3                      = 3;

	public const int LATEST_VERSION                 = VERSION_2;

	public static int Version ;

	public string name;
	public int background;
	public int music;
	public int total;
	public BBA_Bloc[] blocs;


	public BBA_LevelData()
	{

	}

	public void OnSave (RawWriter s) {
		Version = LATEST_VERSION;
		s.WriteInt32 (Version);
		s.WriteLString (name);
		s.WriteInt32 (background);
		s.WriteInt32 (music);
		s.WriteInt32 (total = blocs.Length);
		int nbSwitch = 0 ;
		for(int i = 0; i < total; i++)
		{
			if(blocs[i].kind == BBA_Bloc.SWITCH)
			{
				blocs[i].OnSave (s);
				nbSwitch++ ;
			}
		}
		int nbPlatformBreak = 0 ;
		for(int i = 0; i < total; i++)
		{
			if(blocs[i].kind == BBA_Bloc.PLATFORM_BREAK)
			{
				blocs[i].OnSave (s);
				nbPlatformBreak++ ;
			}
		}
		for(int i = 0; i < total; i++)
		{
			if(blocs[i].kind == BBA_Bloc.SWITCH)
				continue;

			if(blocs[i].kind == BBA_Bloc.PLATFORM_BREAK)
				continue;

			blocs[i].OnSave (s);
		}
	}

	public void OnLoad (RawReader s) {
		// Only versions 0 to 2 are accepted; any other stored number throws before anything is
		// read.
		if(Version >= VERSION_0 && Version <= VERSION_2)
			OnLoadVersion0_to_3 (s);
		else
			throw new System.Exception ("Bad Version number: " + Version);
	}

	public void OnLoadVersion0_to_3 (RawReader s) {
		name = s.ReadLString ();
		background = s.ReadInt32 ();
		music = s.ReadInt32 ();
		total = s.ReadInt32 ();
		blocs = new BBA_Bloc[total];
		for (int i = 0; i < total; i++) {
			BBA_Bloc bloc = new BBA_Bloc ();
			bloc.OnLoad (s);
			blocs[i] = bloc;
		}
	}

	public BBA_Bloc GetAtXY (int x, int y)
	{
		for(int i = 0; i < blocs.Length; i++)
		{
			BBA_Bloc e = blocs[i] ;
			if(e == null)
				continue;
			if((int)e.position.x == x && (int)e.position.y == y)
				return e;
		}
		return null;
	}
}
