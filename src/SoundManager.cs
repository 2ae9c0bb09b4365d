/*
 * Holds the BGM and sound-effect sources and clips, and the screen controllers play them by index.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioSource bgmSource;                               //ここにBGM用AudioSourceをアタッチ
    public AudioSource seSource;                                //ここにSE用AudioSourceをアタッチ

    public AudioClip[] bgmtrack = new AudioClip[11];
    public AudioClip[] setrack = new AudioClip[6];

    /// <summary>
    /// Loop flags matched to bgmtrack by index. In this initializer track 9 plays once and the
    /// others loop.
    /// </summary>
    public bool[] bgmloopf = new bool[] { true, true, true, true, true, true, true, true, true, false, true };


    void Start()
    {
    }

    /// <summary>
    /// track must be a valid index into both bgmtrack and bgmloopf, or the array access throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void bgmPlay(int track, float vol)
    {
        bgmSource.clip = bgmtrack[track];
        bgmSource.volume = vol;
        bgmSource.loop = bgmloopf[track];
        bgmSource.Play();
    }

    public void bgmVolC(float vol)
    {
        bgmSource.volume = vol;
    }

    public void bgmStop()
    {
        bgmSource.Stop();
    }

    public bool bgmCheck()
    {

        return bgmSource.isPlaying;
    }


    public void sePlay(int track, float vol)
    {
        // PlayOneShot layers the clip on seSource, so quick repeats overlap rather than cut each
        // other off.
        seSource.PlayOneShot(setrack[track], vol);
    }

}
