// Stand-in for the MasterAudio plug-in's PlaySoundResult: what a MasterAudio.PlaySound call did.
public class PlaySoundResult
{
	/// <summary>False when the group is unknown; then ActingVariation is null.</summary>
	public bool SoundPlayed;
	public SoundGroupVariation ActingVariation;
}
