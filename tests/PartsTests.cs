/*
 * Two separate checks: a theory feeds each collection from Collections() through Txt.ToString and
 * compares the text, and a fact spins a prop with RotateGameObject to see which axis it turns
 * about.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Small parts used across scenes: the debug text formatter and the spinning prop.</summary>
public class PartsTests
{
    public static IEnumerable<object[]> Collections()
    {
        // A non-empty ArrayList joins its items with " ," inside brackets: 1 and "a" give "[1
        // ,a]".
        yield return new object[] { new ArrayList { 1, "a" }, "[1 ,a]" };
        yield return new object[] { new ArrayList(), "[]" };
        yield return new object[] { new byte[0], "[]" };
        yield return new object[] { new float[0], "[]" };
        yield return new object[] { new int[0], "[]" };
        yield return new object[] { new string[0], "[]" };
        // Empty arrays and an empty ArrayList give "[]", but an empty generic List gives
        // "[empty]".
        yield return new object[] { new List<string>(), "[empty]" };
    }

    [Theory]
    [MemberData(nameof(Collections))]
    public void TxtFormatsCollectionsForTheLogEmptyOnesToo(object collection, string expected)
    {
        Assert.Equal(expected, Txt.ToString(collection));
    }

    [Fact]
    public void ALocalRotatorSpinsATiltedObjectAboutItsOwnUpAxis()
    {
        Harness.NewWorld();
        GameObject prop = new GameObject("Fan");
        // Tilted 90° about x, so the object's up no longer matches world up and the two kinds of
        // spin can be told apart.
        prop.transform.rotation = Quaternion.Euler(90, 0, 0);
        Vector3 up = prop.transform.up, forward = prop.transform.forward;
        RotateGameObject rotate = prop.AddComponent<RotateGameObject>();
        rotate.local = true;
        rotate.rot_speed_x = 1f;

        Engine.Run(1f);

        // Up staying within 0.01 while forward moves more than 0.5 shows the turn is about the
        // object's own up axis.
        Assert.True(Vector3.Distance(up, prop.transform.up) < 0.01f, "up " + prop.transform.up);
        Assert.True(Vector3.Distance(forward, prop.transform.forward) > 0.5f, "forward " + prop.transform.forward);
    }
}
