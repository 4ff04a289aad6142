/*
 * Plain record of one stage's clear state: four achievement flags plus win, draw and lose counts.
 */
using UnityEngine;

public class DbClearData
{
    public int world_id;
    public int area_id;
    public int stage_id;
    public bool is_new;
    public bool is_achieved_kill_all;
    public bool is_achieved_kill_king;
    public bool is_achieved_capture;
    public bool is_achieved_stalemate;
    public int win_count;
    public int draw_count;
    public int lose_count;
}
