/*
 * Each physics step stretches a slug body between two feet. One foot stays anchored while the
 * other moves 10% toward its foot transform. posepieds sets the width to half the gap and the
 * height to 2 minus that. When the width leaves 0.85–1.15 the active foot swaps, and a gap outside
 * 0.1–1.9 resets n so the anchors are re-read.
 */
using UnityEngine;

public class Limace : MonoBehaviour
{
	const float delai=0.15f;
	Vector3 p1;
	Vector3 p2;
	bool phase;
	Vector3 exp1;
	Vector3 exp2;
	public Transform pied1;
	public Transform pied2;
	public Transform yeux;
	int piedActif=0;
	int n;
	// Use this for initialization
	void Start ()
	{
	}

	void FixedUpdate()
	{

		n ++;
		p1=pied1.transform.position;
		p2=pied2.transform.position;

		if(n==1)
		{
			exp1=p1;
			exp2=p2;
		}

		var prl=0.1f;

		
		if(piedActif==0)
		{
			posepieds(		exp1 				,Vector3.Lerp(transform.TransformPoint(Vector3.right*2),p2,prl));
		}
		else{
			posepieds(Vector3.Lerp(transform.position,p1,prl),  exp2);
		}

		if(transform.localScale.x>1.15f || transform.localScale.x<0.85f)
		{
			piedActif=(piedActif+1)%2;
			exp2=transform.TransformPoint(Vector3.right*2);
			exp1=transform.position;
		}
	}

	void posepieds(Vector3 p1, Vector3 p2)
	{	
		p1=transform.parent.InverseTransformPoint(p1);
		p2=transform.parent.InverseTransformPoint(p2);
		
		transform.localPosition=p1;
		float dx=(p2-p1).x/2;
		 
		float dy=2-(dx);
		if(dx<0.1 || dx> 1.9)
		{
			n = 0;
		}
		else
		{
		transform.localScale=new Vector3(dx,dy,1);
		 
		yeux.transform.localPosition=p1+transform.localScale.x*Vector3.right+(dy-1)/2*Vector3.up;

		}
	}
}
