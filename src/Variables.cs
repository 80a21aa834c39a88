/*
 * Holds shared enums and small structs: axis choices, a transform with a speed, groups of audio
 * clips, and the sets of character skins, movement modes and scenes.
 */
using UnityEngine;

enum Axis{
	x,
	y,
	z,
	xy
}

enum AxisXY
{
	none,
	y,
	z
}

struct Parti
{
	public Transform trans;
	public float speed;
}

/// <summary>
/// Serializable so Unity stores these clip fields when the struct is a field of a serialized
/// object.
/// </summary>
[System.Serializable]
public struct SoundsLibrary
{
	public AudioClip[] sounds;
	public AudioClip coinCollectSound;
	public AudioClip collisionSound;
	public AudioClip select;
}

[System.Serializable]
struct TrackList
{
	public AudioClip[] clips;
}

public enum Skin{
	mrmonkey,
	mrgorila,
	hipstermonkey,
	milkycow,
	captainjack,
	munky,
	alien,
	mrgrumpy,
	sadfrog,
	swagpug,
	zombie,
	whaph,
	mrroboto,
	thefrenchie,
	frankie,
	rawr,
	ghosty,
	uka,
	grandpa,
	thunderkong,
	generichuman,
	cheesy,
	astromonkey,
	wildman,
	mrpig,
	clown,
	bunny,
	crazymonkey,
	sasquatch,
	lady,
	alienmonkey,
	cookchicken,
	fishhead,
	genericfarmer,
	lordpirate,
	misspirate,
	shark

}
public enum Movement{
	random,
	jump,
	none
}

public enum Scene{
	def,
	hauntedjungle,
	pirate,
	trippy,
	after,
	city,
	space,
	farm

}
