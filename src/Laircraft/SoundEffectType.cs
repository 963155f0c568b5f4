/*
 * Kinds of sound effect; each value indexes the audio database's clips.
 */
namespace Laircraft
{
	public enum SoundEffectType
	{
		Footstep,
		Hit,
		Death
	}
}
