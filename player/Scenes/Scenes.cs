// One scene builder per build index: what the Unity scene of that index would hold, as the code reads it.
using System;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Add(0, MenuScene.Build);
        Add(1, VegetableScene.Build);
        Add(2, AnimalScene.Build);
        Add(3, FruitScene.Build);
        Add(4, FlowerScene.Build);
        Add(5, GrainScene.Build);
    }

    static void Add(int index, Action builder)
    {
        Engine.Scenes[index] = () => { builder(); Build.Fill(); };
    }
}
