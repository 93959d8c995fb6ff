/*
 * Awake gives each child UISprite a random name made of spriteName plus an index from 0 to
 * spriteCount-1, avoiding repeats while unused names remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomSprite : MonoBehaviour {
    public string spriteName;
    public int spriteCount;

	private void Awake () 
    {
        UISprite[] sprites = GetComponentsInChildren<UISprite>();
        HashSet<string> used = new HashSet<string>();
        bool found = false;

        string name;
        foreach (UISprite item in sprites)
        {
            found = false;
            while (!found)
            {
                name = spriteName + (Random.Range(0, spriteCount));
                // Once all spriteCount names are used, repeats are accepted so the loop can end;
                // with 3 names and 5 sprites, the last two may repeat.
                if (!used.Contains(name) || used.Count == spriteCount)
                {
                    item.spriteName = name;
                    used.Add(name);
                    found = true; ;
                }
            }
        }
	}
}
