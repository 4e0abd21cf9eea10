/*
 * Drives the built scene. One frame runs Awake and Start. Forward input is held for 45 frames,
 * then 20 frames follow without it. Mouse X turns the player for up to 200 frames until the
 * battery is under the crosshair. Then Use is pressed, slot 0 is printed, a hint is shown and it
 * is read back after 200 frames.
 */
using System;
using UnityEngine;

// The engine's part: the scene, then frames with keyboard and mouse input.
GlobalGame.Language = "English";
var scene = FirstPersonScene.Build();
Frames.Run(1);

Input.SetAxis("Vertical", 1);
Frames.Run(45);
Input.SetAxis("Vertical", 0);
Frames.Run(20);
Console.WriteLine("Walked forward to " + scene.player.transform.position);

int turned = 0;
for (; turned < 200 && scene.hud.mouseCast != scene.item; turned++)
{
    Input.SetAxis("Mouse X", turned < 3 ? 10 : 0);
    Frames.Run(1);
}
Console.WriteLine("Turned for " + turned + " frames; under the crosshair: " + (scene.hud.mouseCast ? scene.hud.mouseCast.name : "nothing"));

Input.PressButton("Use");
Frames.Run(2);
var held = scene.hud.InventoryItems[0];
Console.WriteLine("Inventory slot 1: " + (held ? held.GetComponent<Item>().nameItem : "empty"));

scene.hud.infoText("Book 1", 2);
Frames.Run(200);
Console.WriteLine("Hint line: " + scene.hint.text);
