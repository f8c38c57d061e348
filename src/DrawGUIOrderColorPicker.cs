/*
 * Draws every collected ColorPicker's GUI from one OnGUI call, in descending drawOrder, after
 * marking each picker to use an external drawer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DrawGUIOrderColorPicker : MonoBehaviour {
    public ColorPicker[] colorPicker;
    List<ColorPicker> mColorPickerList;
    public bool loadFromScene = true;
    void Start()
    {
        if(loadFromScene)
            colorPicker = FindObjectsOfType<ColorPicker>();

        mColorPickerList = new List<ColorPicker>();
        mColorPickerList.AddRange(colorPicker);
        mColorPickerList = mColorPickerList.OrderBy(item => item.drawOrder).ToList<ColorPicker>();
        // Ascending sort then reverse gives descending order, e.g. drawOrder 1,3,2 becomes 3,2,1.
        mColorPickerList.Reverse();

        mColorPickerList.CopyTo(colorPicker);

        foreach (ColorPicker cp in mColorPickerList)
        {
            cp.useExternalDrawer = true;
        }
    }
    void OnGUI()
    {
        // Start must run first, because mColorPickerList is built there.
        foreach (ColorPicker cp in mColorPickerList)
            cp._DrawGUI();
    }
}
