// The start: the scene a Unity scene would hold, built in code and run through the UnityEngine stand-in.
using System;
using Laircraft;
using UnityEngine;
using ZalmeRa;

static class Program
{
    /// <summary>
    /// Each frame is 0.1 s of game time, so 40 frames make 4 s.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(0.1f);
        }
    }

    static void Main()
    {
        // GameData.Instance is set only in Start, which runs on the first Frames call below,
        // before Generate.
        new GameObject("GameData").AddComponent<GameData>().worldSeed = 20261213;
        Chunk chunk = new GameObject("Chunk").AddComponent<Chunk>();
        (chunk.indexX, chunk.indexZ, chunk.transform.position) = (2, 3, new Vector3(32, 0, 48));
        Animal deer = new GameObject("Deer").AddComponent<Animal>();
        // While inactive, the deer is skipped by Engine.Frame and serves only as a template for
        // herd members.
        deer.gameObject.SetActive(false);
        (deer.movingSpeed, deer.maxIdleTime, deer.maxWalkTime, deer.maxWanderDistance) = (1.5f, 1f, 2f, 4f);
        HerdManager herdManager = new GameObject("HerdManager").AddComponent<HerdManager>();
        herdManager.animalPrefabs = new[] { deer };
        GameObject audio = new GameObject("Audio");
        AudioDatabase audioDatabase = audio.AddComponent<AudioDatabase>();
        AudioPool pool = audioDatabase.soundEffectPool = audio.AddComponent<AudioPool>();
        // One 0.5 s clip per SoundEffectType, in enum order, so Hit is clips[1]. The deviation
        // arrays line up the same way, as the test shows.
        audioDatabase.clips = Array.ConvertAll(Enum.GetNames<SoundEffectType>(), name => new AudioClip { name = name, length = 0.5f });
        (audioDatabase.minPitchDeviations, audioDatabase.maxPitchDeviations) = (new[] { -0.2f, -0.1f, -0.3f }, new[] { 0.2f, 0.1f, 0f });
        ScoreManager scores = new GameObject("ScoreManager").AddComponent<ScoreManager>();
        GameObject highlighted = new GameObject("Highlighted");
        Material material = highlighted.AddComponent<Renderer>().material;
        GlimmerHighlight glimmer = highlighted.AddComponent<GlimmerHighlight>();
        glimmer.totalTime = 1f;
        new GameObject("Silence").AddComponent<SilenceAllAudio>();
        GameObject crate = new GameObject("Crate");
        crate.transform.position = new Vector3(5, 0, 7);
        crate.AddComponent<SpawnOnDeath>().spawnOnDeath = new[] { new GameObject("Debris") };
        // AddComponent sends Awake at once to an active object, so this prints the volume
        // SilenceAllAudio has already set.
        Console.WriteLine("SilenceAllAudio: volume " + AudioListener.volume);

        Frames(1);
        herdManager.Generate(4, 0, 6, chunk, AnimalTypes.Deer, 3);
        // The herd is built on a later Update, not inside Generate, so chunk.herds stays empty
        // until this frame runs.
        Frames(1);
        Herd herd = chunk.herds[0];
        Console.WriteLine($"HerdManager: {herd.gameObject.name} at {herd.transform.position}, {herd.members.Count} members, inactive: {!herd.members[0].gameObject.activeSelf}");
        // Members stay inactive until this call; the next frame runs their Start.
        herd.EnableAnimals();
        Frames(1);
        Animal animal = herd.members[0];
        Vector3 start = animal.transform.position;
        Frames(40);
        Console.WriteLine($"Animal: starts {(start - herd.transform.position).magnitude:F2} from the herd centre, 4 s later at {animal.transform.position}");
        animal.RegisterAnimalKilled();
        Console.WriteLine($"Animal killed: {herd.members.Count} members left");

        AudioDatabase.Instance.PlayClip(SoundEffectType.Hit, new Vector3(1, 2, 3));
        Console.WriteLine($"AudioDatabase: {pool.sources[0].clip.name} at {pool.sources[0].transform.position}, pitch {pool.sources[0].pitch:F3}");

        glimmer.Glimmer();
        Frames(1);
        float first = material.GetFloat("_AnimationTime");
        Frames(14);
        Console.WriteLine($"GlimmerHighlight: _AnimationTime {first:F2} to {material.GetFloat("_AnimationTime"):F2}");

        scores.Reset();
        scores.AddScore(3, 0.5f);
        scores.AddScore(100);
        // CustomUpdate is called by hand until the animated value catches up. Going by the test's
        // rule, score is 3 + 100 × 1.5 = 153.
        while (scores.animatedScore < scores.score)
        {
            scores.CustomUpdate();
        }
        Console.Write($"ScoreManager: score {scores.score}, animated {scores.animatedScore:F1}");
        scores.Reset();
        Console.WriteLine(", highest after Reset " + scores.highestScore);
        scores.ReportScores("Sector 1");

        // The copy carries SpawnOnDeath with the same spawnOnDeath array, and it stays live after
        // the original is destroyed.
        GameObject.Instantiate(crate);
        GameObject.Destroy(crate);
        Console.WriteLine("SpawnOnDeath: debris at " + GameObject.Find("Debris(Clone)").transform.position);
        Application.Quit();
        // Quit destroys every live object, the debris clone as well, so Find gives null here.
        Console.WriteLine("SpawnOnDeath: debris on quit: " + (GameObject.Find("Debris(Clone)") != null));
    }
}
