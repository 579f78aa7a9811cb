/*
 * Plays named audio clips through two pools of AudioSource components on this persistent object:
 * one slot per looping clip and a fixed number of one-shot slots, each used round-robin. Clips are
 * registered in the editor by filling toLoad and ticking updateSounds, which rebuilds the Sound
 * lists and both pools. A clip counts as looping when its name starts with "music_" or contains
 * "loop_", and that same rule decides which list and pool every later lookup searches. Play calls
 * respect the music and sound toggles in VarsManager, while fades run as coroutines on either the
 * Timer clock or Unity's Time.time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MM.Utils;
using MM.Managers;

[ExecuteInEditMode]
public class SoundManager : MonoBehaviour
{
    public int music;
    public int sound;

	/// <summary>
	/// Clips to register on the next rebuild; the list is emptied once the rebuild completes.
	/// </summary>
	public List<AudioClip> toLoad;
	
	/// <summary>
	/// Set true in the inspector to rebuild the lists and pools on the next Update, including in
	/// edit mode because of ExecuteInEditMode.
	/// </summary>
	public bool updateSounds;

	static SoundManager _instance;
	
	public List<Sound> listLoop;
	public List<Sound> listOneShot;

	private SoundManager(){
	}

	/// <summary>
	/// Rebuilds only when updateSounds is set. Clips already in a list keep their tuned volume, and
	/// new ones get a Sound with the default volume of 1. Every AudioSource on this object is then
	/// destroyed and recreated, so the loop pool always has exactly one slot per listLoop entry and
	/// the one-shot pool has MAX_SOUND_ONESHOT slots.
	/// </summary>
	void Update(){
		if (updateSounds)
        {
			foreach(AudioClip clip in toLoad){
				List<Sound> list = isLoop(clip.name) ? listLoop : listOneShot;
				
				if (list.Find(delegate(Sound x) { return x.clip == clip ; }) == null)
                {
					Sound sound = new Sound();
					sound.clip = clip;
					sound.loop = isLoop(clip.name);
					list.Add(sound);
				}
			}

			// DestroyImmediate is used because this runs in edit mode, where Unity does not allow
			// deferred Destroy.
			AudioSource[] sourcesToDelete = this.gameObject.GetComponents<AudioSource>();
			foreach(AudioSource sourceToDelete in sourcesToDelete){
				sourceToDelete.enabled = false;
				DestroyImmediate(sourceToDelete);
			}
			
			audioSourcesLoop = new AudioSource[listLoop.Count];
			for(int i=0; i<listLoop.Count ; i++){
				AudioSource source = this.gameObject.AddComponent<AudioSource>();
				audioSourcesLoop[i] = source;
			}
			
			audioSourcesOneShot = new AudioSource[MAX_SOUND_ONESHOT];
			for(int i=0; i<MAX_SOUND_ONESHOT ; i++){
				AudioSource source = this.gameObject.AddComponent<AudioSource>();
				audioSourcesOneShot[i] = source;
			}
			
			updateSounds = false;

			toLoad.Clear();
		}
	}
	
	/// <summary>
	/// For example, "music_menu" and "sfx_loop_engine" count as looping, while "sfx_click" does
	/// not.
	/// </summary>
	private bool isLoop(string name) {
		return name.StartsWith("music_") || name.Contains("loop_");
	}

	public static SoundManager Instance
	{
		get { return _instance;}
	}

	/// <summary>
	/// A duplicate destroys its component and its GameObject; the surviving instance persists
	/// across scene loads.
	/// </summary>
	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
		
		DontDestroyOnLoad(Instance);
	}

	/// <summary>
	/// Checks the music toggle rather than the sound toggle but otherwise plays the same way as
	/// playSound. It writes the clip into the current slot of the matching pool and advances that
	/// slot index, wrapping at the pool length. For example, with 3 loop slots and effectLoop at 2,
	/// the clip plays on slot 2 and the index wraps to 0, so the next loop replaces whatever slot 0
	/// is playing.
	/// </summary>
	public void PlayMusic(string soundName){
        if (!VarsManager.Instance.getMusic())
        {
            return;
        }

		Sound sound = getSound(soundName);
		if (sound == null) return;
		
		AudioSource source = sound.loop ? audioSourcesLoop[effectLoop] : audioSourcesOneShot[effectOneShot];
		source.clip = sound.clip;
		source.volume = sound.volume;
		source.loop = sound.loop;
		source.Play();
		source.panStereo = 0f;
		if (sound.loop) {
			effectLoop++;
			if (effectLoop >= audioSourcesLoop.Length) {
				effectLoop = 0;
			}
		}
		else {
			effectOneShot++;
			if (effectOneShot >= audioSourcesOneShot.Length) {
				effectOneShot = 0;
			}
		}
	}

	/// <summary>
	/// Waits delay seconds of scaled game time in a coroutine before calling PlayMusic, so the
	/// music toggle is checked only when the wait ends.
	/// </summary>
	public void PlayMusicDelay(string soundName,float delay)
	{
		StartCoroutine(playMusicDelay(soundName,delay));
	}

	private IEnumerator playMusicDelay(string soundName, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayMusic(soundName);
	}

	/// <summary>
	/// Waits in the same way before calling PlaySound.
	/// </summary>
	public void PlaySoundDelay(string soundName,float delay)
	{
		StartCoroutine (playSoundDelay (soundName, delay));
	}

	private IEnumerator playSoundDelay(string soundName,float delay)
	{
		yield return new WaitForSeconds (delay);
		PlaySound (soundName);
	}

	/// <summary>
	/// Unknown names return silently; the sound toggle is checked here and again inside playSound.
	/// </summary>
	public void PlaySound(string soundName){
        if (!VarsManager.Instance.getSound())
        {
            return;
        }
        Sound sound = getSound(soundName);
        if (sound == null) return;

        playSound(sound.clip, sound.volume, sound.loop);
	}

	/// <summary>
	/// Searches only the list picked by isLoop, so a clip filed under the other rule is not found.
	/// The first clip with that exact name wins, and null is returned if there is none.
	/// </summary>
	private Sound getSound(string soundName){
		Sound sound = null;
		if (isLoop(soundName)) {
			for (int i=0; i<listLoop.Count; i++) {
				if (soundName.Equals(listLoop[i].clip.name)){
					sound = listLoop[i];
					break;
				}
			}
		} else {
			for (int i=0; i<listOneShot.Count; i++) {
				if (soundName.Equals(listOneShot[i].clip.name)){
					sound = listOneShot[i];
					break;
				}
			}
		}
		return sound;
	}

	/// <summary>
	/// Finds the first AudioSource on the given object whose clip has that name, or returns null.
	/// </summary>
	private AudioSource getAudioSource(GameObject obj,string name){
		AudioSource[] sources = obj.GetComponents<AudioSource>();
		foreach (AudioSource source in sources){
			if (source.clip != null && source.clip.name == name)
				return source;
		}
		return null;
	}

	/// <summary>
	/// Plays the clip from an AudioSource on the target object itself, so the sound follows that
	/// object. It reuses a source already holding the clip or adds a new component. Passing -1 for
	/// either distance leaves the source's rolloff settings unchanged; otherwise linear rolloff
	/// between the two distances is applied. Replaying on a reused source restarts it.
	/// </summary>
	public void PlaySoundPositional(string soundName, GameObject obj, float minDistance, float maxDistance){
        if (!VarsManager.Instance.getSound())
        {
            return;
        }
        Sound sound = getSound(soundName);
        if (sound == null) return;
		
		AudioSource source = getAudioSource(obj, soundName);
		
		if (source == null || !source.clip.name.Equals(soundName)) {
			source = obj.AddComponent<AudioSource>();
			source.clip = sound.clip;
			source.loop = sound.loop;
			source.volume = sound.volume;
			 
			if(minDistance!=-1 && maxDistance!=-1){
				source.rolloffMode = AudioRolloffMode.Linear;
				source.minDistance = minDistance;
				source.maxDistance = maxDistance;
			}
			
			source.Play();
		}
		else {
			source.loop = sound.loop;
			source.volume = sound.volume;
			 
			if(minDistance!=-1 && maxDistance!=-1){
				source.rolloffMode = AudioRolloffMode.Linear;
				source.minDistance = minDistance;
				source.maxDistance = maxDistance;
			}
			
			source.Play();
		}
	}

	/// <summary>
	/// Same as PlaySoundPositional, except that linear rolloff with the given distances is always
	/// applied, even when -1 is passed.
	/// </summary>
	public void PlaySoundPositionalWithRollOff(string soundName, GameObject obj, float minDistance, float maxDistance){
        if (!VarsManager.Instance.getSound())
        {
            return;
        }
        Sound sound = getSound(soundName);
        if (sound == null) return;
		
        AudioSource source = getAudioSource(obj, soundName);

		if (source == null || !source.clip.name.Equals(soundName)) {
			source = obj.AddComponent<AudioSource>();
			source.clip = sound.clip;
			source.rolloffMode = AudioRolloffMode.Linear;
			source.minDistance = minDistance;
			source.maxDistance = maxDistance;    
			source.loop = sound.loop;
			source.volume = sound.volume;
			source.Play();
		}
		else{
			source.rolloffMode = AudioRolloffMode.Linear;
			source.minDistance = minDistance;
			source.maxDistance = maxDistance;    
			source.loop = sound.loop;
			source.volume = sound.volume;
			source.Play();
		}
	}
	
	/// <summary>
	/// Shared round-robin player for both pools. The slot index advances after every play, even
	/// when that slot was still sounding, so the earlier sound on it is cut off.
	/// </summary>
	void playSound(AudioClip clip, float volume, bool loop)
    {
        if (!VarsManager.Instance.getSound())
        {
            return;
        }
		AudioSource source = loop ? audioSourcesLoop[effectLoop] : audioSourcesOneShot[effectOneShot];
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		source.Play();
		source.panStereo = 0f;

		if (loop) {
			effectLoop++;
			if (effectLoop >= audioSourcesLoop.Length) {
				effectLoop = 0;
			}
		}
		else {
			effectOneShot++;
			if (effectOneShot >= audioSourcesOneShot.Length) {
				effectOneShot = 0;
			}
		}
	}
	
	/// <summary>
	/// Reads the current slot before playSound advances the index, so source is exactly the slot
	/// playSound fills. fadeInSound then raises it from silence to the clip's configured volume.
	/// </summary>
	public void PlaySoundFadeIn(string soundName,float fadeIn){
        if (!VarsManager.Instance.getSound())
        {
            return;
        }
        Sound sound = getSound(soundName);
        if (sound == null) 
			return;

        AudioSource source = sound.loop ? audioSourcesLoop[effectLoop] : audioSourcesOneShot[effectOneShot];
        if (source == null)
        {
            return;
        }

        playSound(sound.clip, sound.volume, sound.loop);
        StartCoroutine(fadeInSound(source, fadeIn));
	}

	private AudioSource getAudioSource(string soundName){
		AudioSource source = null;
		if (isLoop(soundName)) {
			for (int i=0; i<audioSourcesLoop.Length; i++) {
				if (audioSourcesLoop[i].clip != null && audioSourcesLoop[i].clip.name.Equals(soundName)) {
					source = audioSourcesLoop[i];
					break;
				}
			}
		} else {
			for (int i=0; i<audioSourcesOneShot.Length; i++) {
				if (audioSourcesOneShot[i].clip != null && audioSourcesOneShot[i].clip.name.Equals(soundName)) {
					source = audioSourcesOneShot[i];
					break;
				}
			}
		}
		return source;
	}

	/// <summary>
	/// The target volume is read when the coroutine starts, which is after playSound has set it.
	/// Volume then rises linearly on the Timer clock: with volume 0.8 and duration 2, it is 0.2
	/// after 0.5. The final assignment restores the full volume, and a zero or negative duration
	/// skips straight to it.
	/// </summary>
	public IEnumerator fadeInSound(AudioSource source, float duration){
		float volume = source.volume;
		if (Timer.paused) {
			yield return null;
		}
		float startTime = Timer.getTime();
		while( Timer.getTime()-startTime < duration ) {
			if (Timer.paused) {
				yield return null;
			}
			float percent = (Timer.getTime()-startTime)/duration;
			source.volume = percent * volume;
			yield return null;
		}
		source.volume = volume;
	}

	/// <summary>
	/// Stops the first pooled slot holding that clip and clears its clip, so later lookups by name
	/// no longer find that slot.
	/// </summary>
	public void StopSound(string soundName){
		AudioSource source = getAudioSource(soundName);
		Debug.Log("source="+source);
		if (source != null) {
			source.Stop();
			source.clip = null;
		}
	}

    /// <summary>
    /// Stops every loop slot holding the clip but keeps the clip assigned, so resumeSound or
    /// FadeMusic can still find it.
    /// </summary>
    public void StopMusic(string soundName)
    {
        for (int i = 0; i < audioSourcesLoop.Length; i++)
        {
            if (audioSourcesLoop[i].clip != null && audioSourcesLoop[i].clip.name.Equals(soundName))
            {
                AudioSource source = audioSourcesLoop[i];
                source.Stop();                
            }
        }
    }

	/// <summary>
	/// Starts one fade per loop slot holding the clip, timed on the Timer clock;
	/// FadeMusicWithOwnTimer below does the same on Time.time.
	/// </summary>
	public void FadeMusic(string soundName, float duration, float volumeTo){
		for (int i=0; i<audioSourcesLoop.Length; i++) {
			if (audioSourcesLoop[i].clip!=null && audioSourcesLoop[i].clip.name.Equals(soundName)){
				AudioSource source = audioSourcesLoop[i];
				StartCoroutine(fade(source, duration,volumeTo));
			}
		}
	}

	public void FadeMusicWithOwnTimer(string soundName, float duration, float volumeTo){
		for (int i=0; i<audioSourcesLoop.Length; i++) {
			if (audioSourcesLoop[i].clip!=null && audioSourcesLoop[i].clip.name.Equals(soundName)){
				AudioSource source = audioSourcesLoop[i];
				StartCoroutine(fadeWithOwnTimer(source, duration,volumeTo));
			}
		}
	}

	/// <summary>
	/// Fades only the first matching slot, starting from full volume whatever its current level,
	/// then stops it.
	/// </summary>
	public void StopSoundFadeOut(string soundName,float duration){
		AudioSource source = getAudioSource(soundName);
		if (source == null) return;
		StartCoroutine(fadeOutSoundAndStop(source, duration));
	}

	public void StopSoundFadeOutWithOwnTimer(string soundName,float duration){
		AudioSource source = getAudioSource(soundName);
		if (source == null) return;
		StartCoroutine(fadeOutSoundAndStopwithOwnTimer(source, duration));
	}

	/// <summary>
	/// Uses Time.time, so it ignores the Timer pause state and follows Unity's time scale.
	/// </summary>
	public IEnumerator fadeOutSoundAndStopwithOwnTimer(AudioSource source, float duration){
		float startTime = Time.time;
		while( Time.time-startTime < duration ) {
			float percent = (Time.time-startTime)/duration;
			source.volume = 1f - percent;
			yield return null;
		}
		source.Stop();
	}

	/// <summary>
	/// Volume is 1 minus the elapsed fraction, so a quarter of the way through it is 0.75. It
	/// starts at 1 even for quieter clips, and the source keeps its clip after stopping.
	/// </summary>
	public IEnumerator fadeOutSoundAndStop(AudioSource source, float duration){
		float startTime = Timer.getTime();
		while( Timer.getTime()-startTime < duration ) {
			if (Timer.paused) {
				yield return null;
			}
			float percent = (Timer.getTime()-startTime)/duration;
			source.volume = 1f - percent;
			yield return null;
		}
		source.Stop();
	}

	/// <summary>
	/// Interpolates linearly from the starting volume to the target. From 1 to 0.2 over 4 time
	/// units, the volume after 1 unit is 1 + 0.25 × (0.2 − 1) = 0.8. The final assignment sets the
	/// target exactly.
	/// </summary>
	public IEnumerator fade(AudioSource source, float duration, float to){
		float initialVolume = source.volume;
		float startTime = Timer.getTime();
		while( Timer.getTime()-startTime < duration ) {
			if (Timer.paused) {
				yield return null;
			}
			float percent = initialVolume+(Timer.getTime()-startTime)/duration*(to-initialVolume);
			source.volume = percent;
			yield return null;
		}
		source.volume = to;
	}
	/// <summary>
	/// Same interpolation driven by Time.time; it logs the clip name and final volume at the end.
	/// </summary>
	public IEnumerator fadeWithOwnTimer(AudioSource source, float duration, float to){
		float initialVolume = source.volume;
		float startTime = Time.time;
		while( Time.time-startTime < duration ) {
			float percent = initialVolume+(Time.time-startTime)/duration*(to-initialVolume);
			source.volume = percent;
			yield return null;
		}
		source.volume = to;
		Debug.Log(source.clip.name+"="+to);
	}

	/// <summary>
	/// Pauses the first pooled slot holding the clip; unknown names do nothing.
	/// </summary>
	public void pauseSound(string soundName){
        AudioSource source = getAudioSource(soundName);
        if (source == null)
        {
            return;
        }
        source.Pause();
	}

	/// <summary>
	/// Calls Play on the first pooled slot holding that clip; unknown names do nothing.
	/// </summary>
	public void resumeSound(string soundName){
		AudioSource source = getAudioSource(soundName);
		if (source == null) {
			return;
		}
		source.Play ();
	}

	/// <summary>
	/// Pauses or unpauses every slot in both pools, skipping empty entries. Sources added to other
	/// objects by the positional methods are not affected.
	/// </summary>
	public void pause(bool pause){
		for (int i=0; i<audioSourcesOneShot.Length; i++) {
			if (audioSourcesOneShot[i]!=null){
				if (pause){
					audioSourcesOneShot[i].Pause();
				}
				else{
					audioSourcesOneShot[i].UnPause();
				}
			}
		}
		for (int i=0; i<audioSourcesLoop.Length; i++) {
			if (audioSourcesLoop[i]!=null){
				if (pause){
					audioSourcesLoop[i].Pause();
				}

				if (!pause){
					audioSourcesLoop[i].UnPause();
				}
			}
		}
	}

	/// <summary>
	/// Both pools are rebuilt by Update, which sets their sizes and contents, so hand edits are
	/// undone by the next rebuild.
	/// </summary>
	public AudioSource[] audioSourcesLoop;
	public AudioSource[] audioSourcesOneShot;
	
	/// <summary>
	/// Next slot to use in each pool, kept below that pool's length by the wrap after each play.
	/// </summary>
	private int effectLoop;
	private int effectOneShot;
	
	/// <summary>
	/// Size of the one-shot pool; it is read only during a rebuild.
	/// </summary>
	public int MAX_SOUND_ONESHOT;
}


/// <summary>
/// Per-clip settings stored in the lists. Volume defaults to 1, and loop follows the name rule when
/// the clip is registered.
/// </summary>
[Serializable()]
public class Sound
{
	public AudioClip clip;
	public bool loop;
	public float volume = 1f;
}
