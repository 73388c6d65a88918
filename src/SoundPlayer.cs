/*
 * Plays UI sound effects through the AudioSource on the "Main Camera" object, with every play
 * method gated on StatsManager's sound flag. Start must have run before any play call, since it
 * fetches both the source and the stats reference.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {

    public AudioClip openSound;
    public AudioClip resultSound;
    public AudioClip goodResultSound;
    public AudioClip clickSound;
    public AudioClip contractSound;
    public AudioClip joinSound;
    public AudioClip timeSound;
    public AudioClip winSound;

    private AudioSource source;

    private StatsManager stats;

	// Use this for initialization
	void Start () {
        source = GetComponent<AudioSource>();
        stats = StatsManager.getInstance();
    }

   
    public static SoundPlayer getInstance()
    {
        return GameObject.Find("Main Camera").GetComponent<SoundPlayer>();
    }

    public void playOpening()
    {
        if(stats.sound)
        source.PlayOneShot(openSound);
    }

    public void playResult(bool good)
    {
        // Good results play at 0.45 volume and ordinary ones at 0.3.
        if(stats.sound)
            if(good) source.PlayOneShot(goodResultSound, 0.45f);
            else  source.PlayOneShot(resultSound , 0.3f);
    }

    public void playClick()
    {
        if (stats.sound)
            source.PlayOneShot(clickSound, 0.5f);
    }

    public void playContract(int times)
    {
     // Unlike the other methods, this assigns the source's own clip and schedules it with
     // PlayDelayed at 0.2 s steps rather than using PlayOneShot.
     if(stats.sound) { 
        source.clip = contractSound;
        for (int i = 0; i < times; i++)
        {
            source.PlayDelayed(i *0.2f);
        }
    }
    }

    public void playJoin()
    {
        if (stats.sound)
            source.PlayOneShot(joinSound, 0.5f);
    }

    public void playTime()
    {
        if (stats.sound)
            source.PlayOneShot(timeSound, 0.5f);
    }

    public void playWin()
    {
        if (stats.sound)
            source.PlayOneShot(winSound, 0.5f);
    }

    public void stop()
    {
        source.Stop();
    }
}
