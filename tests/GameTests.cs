// Drives the example's scenes with typed commands, as a player at the start program would.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Start(int scene) => Host.Start(Scenes.Build, scene);
    static string Do(params string[] lines) => string.Concat(lines.Select(Program.Do));
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    [Fact]
    public void AfterTheIntroThreeFridgesOpenNeverBothOfAPairEachWithItsBodyOnTheBed()
    {
        Start(1);
        Do("run 160");
        var fridges = All<FridgeManager>()[0].m_Fridge;
        var open = Enumerable.Range(0, 12).Where(i => fridges[i].GetComponent<Fridge>().m_Open).ToList();
        Assert.Equal(3, open.Count);
        Assert.Equal(3, open.Select(i => i / 2).Distinct().Count());
        foreach (int i in open)
        {
            var body = fridges[i].transform.GetChild(2).GetChild(0).GetComponent<BodyManager>();
            Assert.Equal(MemberObject.MemberType.Torso, body.transform.GetChild(5).GetComponent<MemberManager>().m_MemberType.m_Memberchoice);
        }
        Assert.Equal(3, All<BodyManager>().Length);
    }
}
