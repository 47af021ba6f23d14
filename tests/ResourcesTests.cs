/*
 * Checks that ResourcesService caches by path, so a second asset added under the same path is
 * ignored. LoadBinary returns the cached text asset's UTF-8 bytes.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ResourcesTests
{
    [Fact]
    public void LoadsOnceAndCaches_AndLoadBinaryGivesTheTextAssetsBytes()
    {
        Engine.AddResource("Data/Level", new TextAsset("first"));
        Assert.Equal(System.Text.Encoding.UTF8.GetBytes("first"), ResourcesService.LoadBinary("Data/Level"));

        Engine.AddResource("Data/Level", new TextAsset("second"));
        Assert.Equal(System.Text.Encoding.UTF8.GetBytes("first"), ResourcesService.LoadBinary("Data/Level"));
    }
}
