/*
 * Describes an ammunition type: target types it can hit, target types that can fire it, and a
 * range defaulting to 1–1.
 */
using System.Collections.Generic;

public class AmmoXML : BasicItem 
{
	public List<AmmoTarget>				PossibleTargets;
	public List<AmmoTarget>				ShootFrom;
	public int							MinRange;
	public int							MaxRange;
	public SoundTypeEnum				SoundType;

	public AmmoXML ()
	{
		MinRange 		= 1;
		preffix			= "AMMO";
		MaxRange		= 1;
		PossibleTargets = new List<AmmoTarget>();
		ShootFrom		= new List<AmmoTarget>();
	}
}
