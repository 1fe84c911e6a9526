/*
 * Level object marking a hinted swipe. It is hidden on startup, shown by EnableHint with or
 * without its number, and saved or restored through the "swipenum" and "hidenum" entries.
 */
using UnityEngine;

public class HintArrow : LevelSaveable 
{
    public int swipeNumber = 0;
    public bool hideNumber = false;
    public SpriteText spriteText;
    public PackedSprite sprite;

    public override void Startup()
    {
        Vector3 v = transform.position;
        // Fixes z at -5 whatever position was loaded.
        v.z = -5;
        transform.position = v;

        sprite.gameObject.renderer.enabled = false;
        spriteText.Hide(true);
    }

    public void EnableHint()
    {
        if (hideNumber == true)
        {
            sprite.gameObject.renderer.enabled = true;
        }
        else
        {
            sprite.gameObject.renderer.enabled = true;
            spriteText.Hide(false);
            spriteText.Text = swipeNumber.ToString();

            // Resets the text rotation so the number reads upright.
            spriteText.transform.rotation = Quaternion.identity;
        }
    }

    #region Save State
    public override void SetData(System.Collections.Hashtable h)
    {
        base.SetData(h);

        swipeNumber = int.Parse(h["swipenum"].ToString());
        // GetSaveData writes hidenum as 1 or 0; any nonzero value reads back as true.
        hideNumber = int.Parse(h["hidenum"].ToString()) == 0 ? false : true;
    }

    public override System.Collections.Hashtable GetSaveData()
    {
        System.Collections.Hashtable h = base.GetSaveData();

        h.Add("swipenum", swipeNumber);
        h.Add("hidenum", hideNumber == true ? 1 : 0);

        return h;
    }
    #endregion
}
