using System;
using System.IO;
using System.Threading.Tasks;
using Laircraft;
using UnityEngine;
using Xunit;
using ZalmeRa;

// The stand-in engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests : IDisposable
{
    // Each test ends with Application.Quit, which destroys every object it made.
    public void Dispose() => Application.Quit();

    /// <summary>
    /// Four frames make one second of game time.
    /// </summary>
    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(0.25f);
        }
    }

    /// <summary>
    /// An inactive prefab is skipped by Engine.Frame. Equal idle and walk times of 0.9 s make the
    /// timing in the animal test exact.
    /// </summary>
    private static Animal AnimalPrefab(float movingSpeed)
    {
        GameObject prefab = new GameObject();
        prefab.SetActive(false);
        Animal animal = prefab.AddComponent<Animal>();
        (animal.movingSpeed, animal.minIdleTime, animal.maxIdleTime, animal.minWalkTime, animal.maxWalkTime, animal.maxWanderDistance) = (movingSpeed, 0.9f, 0.9f, 0.9f, 0.9f, 3f);
        return animal;
    }

    [Fact]
    public async Task HerdManagerSpawnsAQueuedHerdOnTheNextUpdateSeededByWorldAndChunkThatEnablesOnce()
    {
        new GameObject().AddComponent<GameData>().worldSeed = 7;
        Chunk chunk = new GameObject().AddComponent<Chunk>();
        (chunk.indexX, chunk.indexZ, chunk.transform.position) = (2, 5, new Vector3(16, 0, 80));
        HerdManager herdManager = new GameObject().AddComponent<HerdManager>();
        herdManager.animalPrefabs = new[] { AnimalPrefab(1f), AnimalPrefab(2f) };
        // Runs GameData's Start, so GameData.Instance is set before the herd is built.
        Frames(1);
        // The call runs on a worker thread, and the check after it shows no herd is built there.
        await Task.Run(() => herdManager.Generate(3, 1, 4, chunk, AnimalTypes.Boar, 2));
        Assert.Empty(chunk.herds);
        Frames(2);
        // The next draw equals the first draw of a generator freshly seeded with (7×2 + 7×5) ×
        // 1447577 = 70931273. So herd building leaves Random seeded from worldSeed 7 and chunk
        // indices 2 and 5.
        float drawn = UnityEngine.Random.Range(0f, 1f);
        UnityEngine.Random.InitState((7 * 2 + 7 * 5) * 1447577);
        Assert.Equal(UnityEngine.Random.Range(0f, 1f), drawn);
        Herd herd = Assert.Single(chunk.herds);
        Assert.Equal("Boar Herd", herd.gameObject.name);
        // The chunk's (16, 0, 80) plus the offset (3, 1, 4) passed to Generate.
        Assert.Equal(new Vector3(19, 1, 84), herd.transform.position);
        Assert.Equal(2, herd.members.Count);
        // Boar is value 1, so both members copy the second prefab with speed 2.
        Assert.All(herd.members, animal => Assert.True(animal.movingSpeed == 2f && animal.herd == herd && !animal.gameObject.activeSelf));

        herd.EnableAnimals();
        Assert.All(herd.members, animal => Assert.True(animal.gameObject.activeSelf));
        // A member switched off afterwards stays off, because EnableAnimals acts only the first
        // time.
        herd.members[0].gameObject.SetActive(false);
        herd.EnableAnimals();
        Assert.False(herd.members[0].gameObject.activeSelf);
    }

    [Fact]
    public void AnimalStartsNearItsHerdThenIdlesAndWalksInTurnAndLeavesTheHerdWhenKilled()
    {
        Herd herd = new GameObject().AddComponent<Herd>();
        herd.transform.position = new Vector3(10, 0, 10);
        // The copy is inactive like its prefab, so it is switched on by hand after joining the
        // herd. Its first frame then places it within 3 units of the herd.
        Animal animal = GameObject.Instantiate(AnimalPrefab(2f).gameObject).GetComponent<Animal>();
        herd.AddNewMember(animal);
        animal.gameObject.SetActive(true);
        Frames(1);
        Vector3 start = animal.transform.position;
        Assert.InRange((start - herd.transform.position).magnitude, 0f, 3f);

        // Idle 0.9 s, walk 0.9 s at 2 units a second (four frames of 0.25 s), and again.
        Frames(3);
        Assert.Equal(start, animal.transform.position);
        Frames(5);
        Vector3 stop = animal.transform.position;
        // Four walking frames × 0.25 s × 2 units a second = 2 units. The precision of 3 absorbs
        // float rounding.
        Assert.Equal(2f, (stop - start).magnitude, 3);
        Frames(8);
        Assert.Equal(2f, (animal.transform.position - stop).magnitude, 3);

        animal.RegisterAnimalKilled();
        Assert.Empty(herd.members);
    }

    [Fact]
    public void AudioDatabasePlaysTheTypesClipInItsPitchRangeOnAPooledSourceThatIsFree()
    {
        GameObject audio = new GameObject();
        AudioDatabase database = audio.AddComponent<AudioDatabase>();
        AudioPool pool = database.soundEffectPool = audio.AddComponent<AudioPool>();
        database.clips = new[] { new AudioClip { length = 1f }, new AudioClip { length = 1f } };
        (database.minPitchDeviations, database.maxPitchDeviations) = (new[] { 0f, 0.5f }, new[] { 0f, 0.6f });
        Frames(1);
        // Hit is value 1, so it takes clips[1] and a pitch of 1 plus a deviation between 0.5 and
        // 0.6.
        AudioDatabase.Instance.PlayClip(SoundEffectType.Hit, new Vector3(1, 2, 3));
        AudioSource source = Assert.Single(pool.sources);
        Assert.Same(database.clips[1], source.clip);
        Assert.Equal(new Vector3(1, 2, 3), source.transform.position);
        Assert.InRange(source.pitch, 1.5f, 1.6f);

        // The first source is still playing its 1 s clip, so a second source is added.
        AudioDatabase.Instance.PlayClip(SoundEffectType.Footstep, new Vector3());
        Assert.Equal(2, pool.sources.Count);
        // Five frames of 0.25 s outlast both one-second clips, so the next call reuses the first
        // source.
        Frames(5);
        AudioDatabase.Instance.PlayClip(SoundEffectType.Footstep, new Vector3());
        Assert.Equal(2, pool.sources.Count);
        Assert.Same(database.clips[0], source.clip);
    }

    [Fact]
    public void GlimmerSweepsOnceFromBelowZeroToOneAndAQuarterAndIgnoresARestart()
    {
        GameObject highlighted = new GameObject();
        Material material = highlighted.AddComponent<Renderer>().material;
        GlimmerHighlight glimmer = highlighted.AddComponent<GlimmerHighlight>();
        glimmer.totalTime = 2f;
        glimmer.Glimmer();
        Frames(4);
        // A second Glimmer during the sweep changes nothing; the value after five frames still
        // follows the first sweep.
        glimmer.Glimmer();
        Frames(1);
        Assert.Equal(0.6875f, material.GetFloat("_AnimationTime"), 4);
        Frames(4);
        float end = material.GetFloat("_AnimationTime");
        Assert.InRange(end, 1.25f, 1.5f);
        Frames(4);
        // Once the sweep ends, later frames leave the value unchanged.
        Assert.Equal(end, material.GetFloat("_AnimationTime"));
    }

    [Fact]
    public void ScoreAddsWithTheMultiplierBeforeItsGainAnimatesUpResetKeepsTheBestAndReportWarns()
    {
        ScoreManager scores = new GameObject().AddComponent<ScoreManager>();
        scores.Reset();
        // The first gain counts at multiplier 1 and the second at 1.5: 3 + 3 × 1.5 = 7.5, kept as
        // 7.
        scores.AddScore(3, 0.5f);
        scores.AddScore(3);
        Assert.Equal((7, 1.5f), (scores.score, scores.highestMultiplier));
        // The multiplier is scaled: 1.5 × 0.5 = 0.75.
        scores.ReduceMultiplier(0.5f);
        Assert.Equal(0.75f, scores.multiplier);
        scores.ResetMultiplier();
        Assert.Equal(1f, scores.multiplier);
        scores.AddScore(93);
        Frames(1);
        // Score is now 100, and one CustomUpdate after a 0.25 s frame brings the animated score
        // from 0 to 25.
        scores.CustomUpdate();
        Assert.Equal(25f, scores.animatedScore, 3);

        scores.Reset();
        scores.AddScore(2);
        scores.CustomUpdate();
        scores.CustomUpdate();
        scores.CustomUpdate();
        // Three calls reach the 2 points without overshooting.
        Assert.Equal(2f, scores.animatedScore);
        scores.Reset();
        // The best score of 100 survives both resets.
        Assert.Equal(100, scores.highestScore);

        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        scores.ReportScores("Sector 1");
        Console.SetOut(console);
        Assert.Contains("Couldn't find current best highscore", log.ToString());
    }

    [Fact]
    public void SilenceAllAudioMutesTheListenerOnAwake()
    {
        AudioListener.volume = 1f;
        new GameObject().AddComponent<SilenceAllAudio>();
        // AddComponent sends Awake at once, so no frame is needed.
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void SpawnOnDeathSpawnsAtItsPlaceWhenDestroyedButNotOnQuit()
    {
        GameObject crate = new GameObject();
        crate.transform.position = new Vector3(1, 2, 3);
        // A rotation other than identity shows that the spawn copies rotation as well as position.
        crate.transform.rotation.y = 1f;
        crate.AddComponent<SpawnOnDeath>().spawnOnDeath = new[] { new GameObject("Debris") };
        GameObject.Destroy(crate);
        GameObject debris = GameObject.Find("Debris(Clone)");
        Assert.Equal(new Vector3(1, 2, 3), debris.transform.position);
        Assert.Equal(crate.transform.rotation, debris.transform.rotation);

        new GameObject().AddComponent<SpawnOnDeath>().spawnOnDeath = new[] { new GameObject("Smoke") };
        // Quit sends OnApplicationQuit before any destroy. A clone made while destroying would
        // stay in live, so null shows nothing was spawned.
        Application.Quit();
        Assert.Null(GameObject.Find("Smoke(Clone)"));
    }
}
