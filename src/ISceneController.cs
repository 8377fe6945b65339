/// <summary>
/// A level's scene logic; LevelPoint forwards Init, Play and Stop to every one on its GameObject.
/// </summary>
public interface ISceneController
{
    void Init();
    void Play();
    void Stop();
}
