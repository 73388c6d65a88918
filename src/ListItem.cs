/*
 * Serializable inspector entry for one dropdown row; the dropdown shows its title and passes it
 * on.
 */
using UnityEngine;

[System.Serializable]
public class ListItem{

    public string title;
    public int id;

}
