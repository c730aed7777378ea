/*
 * ScriptableObject asset of spawn tuning: grid size, scales, padding, the dot prefab, collectable
 * prefabs with spawn weights, and an array of Levels, each giving one height band its dot density,
 * spacing, lifetime range, collectable settings and special objects.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "DifficultyDataBase", menuName = "DifficultyDataBase")]
public class DifficultyDataBase : ScriptableObject
{

    [Serializable]
    public class Levels
    {
        [FoldoutGroup("$Label")]
        public float height;

        [FoldoutGroup("$Label")]
        public int dotsDensity;

        [FoldoutGroup("$Label")]
        public float dotSpacing;

        [FoldoutGroup("$Label")]
        [Range(0, 100)]
        public float hasLifeTimeChance;

        [FoldoutGroup("$Label")]
        public int minDotLifetime;

        [FoldoutGroup("$Label")]
        public int maxDotLifetime;

        [FoldoutGroup("$Label")]
        public float collectableDensity;

        [FoldoutGroup("$Label")]
        public float[] collectableSpacing;

        [FoldoutGroup("$Label")]
        public SpecialObjects[] specialObjects;

        [FoldoutGroup("$Label")]
        public string Label
        {
            get
            {
                return "Height level : " + height.ToString();
            }
        }
    }

    [Serializable]
    public class SpecialObjects
    {
        public int poolerID;
        public int minDensity;
        public int maxDensity;
    }

    [HeaderAttribute("Settings")]
    public float gridSize;
    public float dotScale;
    public float collectableScale;
    public float padding = 5;
    public GameObject dotPrefab;

    public GameObject[] collectables;

    [HeaderAttribute("Set weight for spawn probability")]
    public int[] collectableChanceWeight;

    [HeaderAttribute("For height distance, use 2 * grid size as difference")]

    public Levels[] levels;

    [HeaderAttribute("HeightLine levels")]
    public float[] height;
}
