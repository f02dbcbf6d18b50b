/*
 * Round-trips a GameData through Unity's JsonUtility and checks that each dictionary filled here,
 * including one holding a SerializableTransform, comes back with its entry.
 */
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void GameDataDictionariesSurviveJson()
    {
        var data = new GameData();
        data.quests.Add(0, "Escape the Underworld");
        data.quests_progress.Add(0, 3);
        data.flameable_objects.Add("torch", 2.5f);
        data.plants.Add("tree", true);
        data.movableObjects.Add("crate", new SerializableTransform { position = new Vector3(1, 2, 3), rotation = Quaternion.identity, scale = Vector3.one });

        GameData back = JsonUtility.FromJson<GameData>(JsonUtility.ToJson(data));

        Assert.Equal("Escape the Underworld", back.quests[0]);
        Assert.Equal(3, back.quests_progress[0]);
        Assert.Equal(2.5f, back.flameable_objects["torch"]);
        Assert.True(back.plants["tree"]);
        Assert.Equal(new Vector3(1, 2, 3), back.movableObjects["crate"].position);
        // scene_name is never assigned here, so Hades has to be GameData's own initial value
        // surviving the round trip.
        Assert.Equal("Hades", back.scene_name);
    }
}
