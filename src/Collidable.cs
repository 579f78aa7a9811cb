/// <summary>
/// Holds a rectangle plus two flags, copies them from another instance, and saves or loads them
/// through RawWriter and RawReader.
/// </summary>
public class Collidable  {
	
	public bool isCollider = false;
	public float x;
	public float y;
	public float w;
	public float h;
	public bool hasCollider = false;
	
	public Collidable() {}
	
	public Collidable( Collidable m ) {
		Set(m);
	}
	
	public void Set( Collidable m ) {
		isCollider = m.isCollider;
		x = m.x;
		y = m.y;
		h = m.h;
		w = m.w;
		hasCollider = m.hasCollider;
	}

	public void OnSave(RawWriter s) {
		s.WriteInt32(isCollider ? 1 : 0);
		// A false flag writes only the int32, so the four floats are skipped; hasCollider is never
		// saved.
		if( !isCollider ) return ;
		s.WriteSingle(x);
		s.WriteSingle(y);
		s.WriteSingle(w);
		s.WriteSingle(h);
	}
	
	public void OnLoad(RawReader s) {
		isCollider = s.ReadInt32()==0 ? false : true;
		// Any nonzero value means true; when false, x, y, w and h keep their earlier values.
		if( !isCollider ) return ;
		x = s.ReadSingle();
		y = s.ReadSingle();
		w = s.ReadSingle();
		h = s.ReadSingle();
	}
}
