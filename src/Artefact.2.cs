/// <summary>
/// Item with an empty per-frame Update.
/// </summary>
public class Artefact : Item
{
	public override void Update ()
	{
	
	}
}

/// <summary>
/// Spawn data for an artefact; only its base fields are set when placing.
/// </summary>
public class InfoArtefact : InfoItem {

}
