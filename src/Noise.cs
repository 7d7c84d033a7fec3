/*
 * Smooth random signal: each Update moves a random point diagonally through Perlin noise at speed
 * per second and maps the sample to roughly -1 to 1.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

class Noise
{
    private Vector2 seed;
    private float speed;

    public Noise(float speed)
    {
        seed = new Vector2(UnityEngine.Random.value, UnityEngine.Random.value);
        this.speed = speed;
    }

    public float Update()
    {
        seed += Vector2.one * speed * Time.deltaTime;
        return Mathf.PerlinNoise(seed.x, seed.y) * 2f - 1f;
    }
}
