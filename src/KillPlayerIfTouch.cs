/*
 * Drives an enemy or hazard that reacts to the hero and to player bullets. Start records the
 * starting life, resolves the two layers and, when has_chapeau is set, keeps one hat picked by
 * weighted draw. Hero contact either reports the hero killed or, on a stomp from above, costs the
 * enemy a life, and bullets cost a life too. Each lost life leads to a squash bump, a topple that
 * rights itself after seven seconds, or below zero a death animation that may fire bullets and
 * then destroys parentToKill. The flags pendentTomber, pendentSmallBump, animKill and noMoreHit
 * keep these coroutines from overlapping.
 */
using UnityEngine;
using System.Collections;
using MM.Utils;

public class KillPlayerIfTouch:MonoBehaviour
{
	public GameObject chapeau;
	public Sprite[] sprites;
	public SpriteRenderer spriterenderer;
	public KindKiller kind;
	public bool sauterDessus;
	public bool lanceBubble;
	public bool has_chapeau;
	public int chapeauID;
	public bool immortel;
	public bool changeSprite=true;
	public float scaleX=1f;
	public float scaleY=1f;
	public bool tombe;
	public int life;
	public int startLife;
	int playerLayer;
	int bubbleLayer;
	public GameObject[] chapeauSprites;
	public int[] chapeauWeight;
	/// <summary>
	/// Each accepted hero or bullet contact moves its time 0.1 s ahead, and contacts before that
	/// time are dropped.
	/// </summary>
	float playerDontTouch;
	float bulletDontTouch;
	/// <summary>
	/// True while lying toppled, which changes the death squash and stops contact from killing the
	/// hero.
	/// </summary>
	bool ausol;
	/// <summary>
	/// Set while tomber rotates the body down or back up; hits in that time change no life.
	/// </summary>
	bool pendentTomber;
	bool pendentSmallBump;
	Vector2[] directions=new Vector2[]{Vector2.right,-Vector2.right,Vector2.up,-Vector2.up};
	/// <summary>
	/// True when the hero was to the right at the topple; the body then pivots on pied[0],
	/// otherwise on pied[1].
	/// </summary>
	bool gauche;
	public string soundKilled;
	public GameObject ennemyBullets;
	public GameObject parentToKill;
	public KindEnnemy kindEnnemi;
	public bool animKill;
	bool animFadeOutDoNotKillPlayerIfTouch;
	bool noMoreHit;


	/// <summary>
	/// Life 2 shows sprites[2]; out-of-range values, such as -1 after the last hit, leave the
	/// sprite unchanged.
	/// </summary>
	void spriteLife()
	{
		if(changeSprite && life>=0 && life<sprites.Length)
			spriterenderer.sprite=sprites[life];
	}

	// Use this for initialization
	void Start ()
	{

		startLife=life;
		playerLayer=LayerMask.NameToLayer("Hero");
		bubbleLayer=LayerMask.NameToLayer("playerBullet");
		if(spriterenderer==null)
		{
			spriterenderer=GetComponent<SpriteRenderer>();
		}
		spriteLife();

		if (chapeauSprites!=null)
			if(!has_chapeau)
			{
				foreach(var k in chapeauSprites)
					Destroy(k);
			}

		if(has_chapeau)
		{
			var weightTotal=0;
			foreach(var weight in chapeauWeight)
				weightTotal+=weight;



			// Yields an int from 0 to weightTotal-1, since the -0.5 keeps the inclusive float
			// range below weightTotal. With weights {3,1}, draws 0 to 2 pick index 0, and draw 3
			// picks index 1 (3-3=0, then 0-1=-1).
			var rndWeight=(int)Random.Range(0f,weightTotal-0.5f);

			for(int i=0;i<chapeauWeight.Length;++i)
			{
				rndWeight-=chapeauWeight[i];
				if(rndWeight<0)
				{
					chapeau=chapeauSprites[i];
					chapeauID=i;
					break;
				}
			}

			foreach(var tochape in chapeauSprites)
				if(tochape!=chapeau)
					Destroy(tochape);
		}
		
	}
	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.gameObject.layer==playerLayer)
		{
			KillPlayer(null);
		}
	}

	void OnCollisionEnter2D(Collision2D c)
	{
		if (c.gameObject.layer==playerLayer)
		{
			if(Timer.getTime()>playerDontTouch)
				playerDontTouch=Timer.getTime()+0.1f;
			else return;

			var vd=c.contacts[0].normal;
			
			// The +0.1 favours vertical near diagonals. Normal (0.8,-0.6): 0.64 > 0.46 and x>0, so
			// Droite. Normal (0.7,-0.714): 0.49 < 0.61 and y<0, so Haut.
			var dx=vd.x*vd.x;
			var dy=vd.y*vd.y+0.1f;
			var kind=dx>dy ? (vd.x>0f ? KindCollision.Droite:KindCollision.Gauche) :(vd.y<0 ? KindCollision.Haut:KindCollision.Bas);
			Kill(kind,c);
		}
		else if(c.gameObject.layer==bubbleLayer)
		{
			// Only enemy bullets owned by another object count as a combo.
			if(c.gameObject.GetComponent<PlayerBullet>()!=null)
			{
				if(c.gameObject.GetComponent<PlayerBullet>().ennemyBullet && c.gameObject.GetComponent<PlayerBullet>().ownerIfEnnemy!=this.gameObject)
				{
					print("COMBO!!");
					ManagerAch.instance.makeACombo();
				}
			}
			// The bullet is destroyed before the debounce test, so even ignored hits consume it.
			c.gameObject.GetComponent<PlayerBullet>().destroy();

			if(Timer.getTime()>bulletDontTouch)
				bulletDontTouch=Timer.getTime()+0.1f;
			else return;
			if(!immortel)
				animKillEnnemiWithBullets();
		}
		
	}

	/// <summary>
	/// Every hero collision counts as a hit. Only a Haut contact on an enemy with sauterDessus that
	/// is not Pierre damages it; anything else reports the hero killed.
	/// </summary>
	void Kill(KindCollision kind,Collision2D c)
	{
		ManagerAch.instance.hitAnEnnemy();

		if(kind == KindCollision.Haut && sauterDessus && kindEnnemi!=KindEnnemy.Pierre)
		{
			killEnnemi(c);
		}
		else
		{
			KillPlayer(c);
		}
	}
	
	void KillPlayer(Collision2D c)
	{
		if(animFadeOutDoNotKillPlayerIfTouch)
			return;
		PlayerControl.instance.onKilled(kind,c,gameObject);
	}
	
	/// <summary>
	/// The bounce happens even mid-topple, but life changes only when no topple runs. With tombe
	/// set, the enemy topples and becomes stompable instead of bumping.
	/// </summary>
	void killEnnemi(Collision2D c)
	{
		PlayerControl.instance.onRebondEnnemy(c,gameObject);
		if(pendentTomber)
			return;
		life--;
		if(life<0)
		{
			StartCoroutine(animKillEnnemi());
		}
		else if(tombe)
		{
			sauterDessus=true;
			tombe=false;
			StartCoroutine(tomber());
		}
		else
		{
			StartCoroutine(smallBump());
			spriteLife();
		}
	}


	IEnumerator tomber()
	{
		gauche=PlayerControl.instance.transform.position.x>transform.position.x;
		// Life 0 gives the plain name, and life 1 gives cubetouched2.
		var filename=(life==0?"sfx_ingame_ennemies_cubetouched_3d":"sfx_ingame_ennemies_cubetouched"+(life+1)+"_3d");
		SoundManager.Instance.PlaySoundPositional(filename,gameObject,GameManager.instance.soundMinDistanceEnnemy,GameManager.instance.soundMaxDistanceEnnemy);


		pendentTomber=true;
		var w=GetComponent<Walk>();
		w.enabled=false;
		// transform.parent must exist here.
		var p=transform.parent.GetComponent<Position>();
		if(p!=null)
			p.enabled=false;

		transform.localRotation=Quaternion.identity;
		transform.localPosition=Vector3.zero;
		var speedTombe=180f;
		if(chapeau!=null)
		{
			// The hat detaches to the grandparent as a dynamic collectible and is pushed away from
			// the hero.
			chapeau.transform.parent=transform.parent.parent;
			var r=chapeau.GetComponent<Rigidbody2D>();
			chapeau.GetComponent<Collider2D>().enabled=true;
			chapeau.GetComponent<Collectible>().enabled=true;
			r.isKinematic=false;
			r.AddForceAtPosition(new Vector2(60*(gauche?-1:1),150),chapeau.transform.position+Vector3.left*0.4f);
			chapeau=null;
		}
		if(gauche)
		{
			while(transform.localRotation.eulerAngles.z<90f)
			{
				transform.RotateAround(w.pied[0].position,Vector3.forward,speedTombe*Time.deltaTime);
				yield return false;
			}
		}
		else
		{
			// Turning negative wraps the angle from 0 to about 357 at once, so the test follows
			// the step and stops at 270 or below.
			while(true)
			{
				transform.RotateAround(w.pied[1].position,Vector3.forward,-speedTombe*Time.deltaTime);
				yield return false;
				var angz=transform.localRotation.eulerAngles.z;
				if(angz<=270f)
					break;
			}
		}
		ausol=true;

		pendentTomber=false;

		yield return new WaitForSeconds(7f);
		// A death started during the wait keeps the enemy down.
		if(animKill)
			yield break;
		pendentTomber=true;
		life++;
		tombe=true;

		if(gauche)
		{
			// Rising ends when the angle wraps past 0 to above 180 (left) or past 360 to below 180
			// (right), and then the rotation snaps to identity.
			while(true)
			{
				transform.RotateAround(w.pied[0].position,Vector3.forward,-speedTombe*Time.deltaTime);
				if(transform.localRotation.eulerAngles.z>180f)
					break;
				yield return false;
			}
		}else{
			while(true)
			{
				transform.RotateAround(w.pied[1].position,Vector3.forward,speedTombe*Time.deltaTime);
				if(transform.localRotation.eulerAngles.z<180f)
					break;
				yield return false;
			}
		}
		transform.localRotation=Quaternion.identity;
		transform.localPosition=Vector3.zero;
		
		w.enabled=true;
		ausol=false;

		pendentTomber=false;
	}
	
	IEnumerator smallBump()
	{
		while(pendentSmallBump)
			yield return false;

		pendentSmallBump=true;
		if(kind==KindKiller.Ennemi)
		{
			string filename=string.Empty;
			filename="sfx_ingame_ennemies_cubetouched";
			// With startLife 3, life 2 gives cubetouched_3d and life 1 gives cubetouched2_3d.
			if(startLife-life!=1)
				filename+=(startLife-life);
			filename+="_3d";
			SoundManager.Instance.PlaySoundPositional(filename,gameObject,GameManager.instance.soundMinDistance,GameManager.instance.soundMaxDistance);
		}

		var w=GetComponent<Walk>();
		if(w!=null)
		{
			w.Pause();
		}

		yield return false;
		var scale0= transform.localScale;
		var lop=transform.localPosition;
		float f=0;

		while(f<1f)
		{
			yield return false;
			f+=Time.deltaTime*4f;

			// Over 0.25 s, fx is about 0.167 at both ends and 0 midway, so the scale dips to about
			// 83% at the ends while the body is lifted by half the lost height.
			var fx=(f-0.5f)*(f-0.5f)/1.5f;
			transform.localScale=scale0*(1-fx);
			transform.localPosition=	lop+new Vector3(0,scale0.y*fx/2f,1);
		}
		transform.localScale=scale0;
		transform.localPosition=lop;
		if(w!=null)
		{
			w.UnPause();
		}
		pendentSmallBump=false;
	}

	void animKillEnnemiWithBullets()
	{
		ManagerAch.instance.hitAnEnnemy();
		
		if(pendentTomber)
			return;
		life--;
		if(life<0)
		{
			StartCoroutine(animKillEnnemiWithBullet());
		}
		else if(tombe)
		{
			sauterDessus=true;
			tombe=false;
			StartCoroutine(tomber());
		}
		else
		{
			spriteLife();
			StartCoroutine(smallBump());
		}
	}
	/// <summary>
	/// Waiting for a bump avoids two coroutines writing scale and position. Setting animKill keeps
	/// a toppled enemy from rising.
	/// </summary>
	IEnumerator animKillEnnemi()
	{
		if(noMoreHit)
			yield break;
		noMoreHit=true;
	
		animKill=true;

		while(pendentSmallBump)
			yield return false;
		if(ausol)
			animFadeOutDoNotKillPlayerIfTouch=true;
		if(soundKilled!=string.Empty)
		{
			SoundManager.Instance.PlaySoundPositional(soundKilled,gameObject,GameManager.instance.soundMinDistance,GameManager.instance.soundMaxDistance);
		}
		GetComponent<Collider2D>().enabled=false;

		var w=GetComponent<Walk>();
		var p=transform.GetComponent<Position>();
		if(w) w.enabled=false;
		if(p) p.enabled=false;
		if(!ausol)
			transform.localRotation=Quaternion.identity;
		if(!ausol)
			transform.localPosition=Vector3.zero;
		bullets(true);
		var scale0=transform.localScale;
		var lop=transform.localPosition;
		float f=0;
		// fg=f*f over 0.25 s. Lying, the width shrinks to zero, the height grows by up to 1/6 and,
		// if gauche is false, the body sinks by scale0.y*fg. Standing, the axes swap roles.
		while(f<1f)
		{
			yield return false;
			f+=Time.deltaTime*4f;
			var fg=f*f;
			if(ausol)
			{
				transform.localScale=new Vector3(scale0.x*(1-fg),scale0.y*(1+fg/6f),1);
				if(!gauche && ausol)
					transform.localPosition=lop+new Vector3(0,-scale0.y*fg,0);
			}
			else
				transform.localScale=new Vector3(scale0.x*(1+fg/6f),scale0.y*(1-fg),1);
		}
		transform.localScale=Vector3.zero;

		PlayerControl.instance.onKillEnnemy(kindEnnemi);
		yield return new WaitForSeconds(3f); // attendre que les sons se terminent
		animFadeOutDoNotKillPlayerIfTouch=false;
		Destroy(parentToKill);
	}


	/// <summary>
	/// Shrinks the parent, not this object, over about 0.22 s. It shifts the parent by the rotated
	/// (scaleX, scaleY)*fg/2 and fires bullets afterward without offset.
	/// </summary>
	IEnumerator animKillEnnemiWithBullet()
	{
		if(noMoreHit)
			yield break;
		noMoreHit=true;

		animKill=true;

		if(soundKilled!=string.Empty)
			SoundManager.Instance.PlaySoundPositional(soundKilled,gameObject,GameManager.instance.soundMinDistance,GameManager.instance.soundMaxDistance);

		var w=GetComponent<Walk>();
		var p=GetComponent<Position>();
		var l=GetComponent<Limace>();
		if(w) w.enabled=false;
		if(l) l.enabled=false;
		if(p) p.enabled=false;
		GetComponent<Collider2D>().enabled=false;
		var scale0=transform.parent.localScale;
		var lop=transform.parent.localPosition;
		float f=0;
		while(f<1f)
		{
			yield return false;
			f+=Time.deltaTime*4.5f;
			var fg=f*f;
			transform.parent.localScale=new Vector3(scale0.x*(1-fg),scale0.y*(1-fg),1);
			transform.parent.localPosition=lop+transform.rotation*new Vector3(scaleX*fg/2f,scaleY*fg/2f,0);
		}
		transform.parent.localScale=Vector3.zero;
		
		bullets(false);
		PlayerControl.instance.onKillEnnemy(kindEnnemi);
		yield return new WaitForSeconds(3f);
		Destroy(parentToKill);
	}
	/// <summary>
	/// Init receives this object, which the combo check compares with ownerIfEnnemy. Jump kills
	/// offset each bullet by (0.5,0.5).
	/// </summary>
	void bullets(bool killedFromJump)
	{
		if(!lanceBubble)
			return;
		foreach(var bulletDirection in directions)
		{
			var g=Spawner.Instantiate(GameManager.instance.ennemyBulletPrefab);
			var pb=g.GetComponent<PlayerBullet>();
			pb.dir=bulletDirection;
			pb.speed=GameManager.instance.ennemyBulletSpeed;
			pb.transform.parent=GameManager.instance.ennemyBulletTransform;
			
			pb.transform.position=transform.parent.position;
			if(killedFromJump)
				pb.transform.position+=new Vector3(0.5f,0.5f,0);

			pb.Init(true,gameObject);
		}
	}
}
