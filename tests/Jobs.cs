using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job: the arena as the example builds it, played from the example's commands
public class Jobs
{
    readonly StringWriter output = new StringWriter();

    public Jobs()
    {
        EnemySpawner.totalKills = 0;
        NestHealth.nestKills = 0;
        UnityEngine.Random.InitState(1);
        Console.SetOut(output);
        Program.Start();
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    int Count(string line) => Regex.Matches(output.ToString(), "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;

    [Fact]
    public void RunAndJump()
    {
        Run("D 20");
        Transform player = Find<PlayerMovement>().transform;
        Assert.InRange(player.position.x, 1.8f, 2f);
        Assert.Equal(1f, player.localScale.x);
        Assert.True(player.GetComponent<Animator>().GetBool("walk"));
        Assert.Equal(1, Count("Sound: footstep"));

        Run("Space 10", "Space");
        Assert.InRange(player.position.y, 1.5f, 2.5f);
        Assert.Equal(1, Count("Sound: jump"));
        Run("wait 30");
        Assert.Equal(0.5f, player.position.y, 2);
        Run("A 5", "Space");
        Assert.Equal(-1f, player.localScale.x);
        Assert.Equal(2, Count("Sound: jump"));
    }
}
