// Namespaces every test file uses.
global using System.Linq;
global using com.ixvoto.common.types;
global using com.ixvoto.gameplay;
global using com.ixvoto.gameplay.characters;
global using com.ixvoto.gameplay.inventory;
global using com.ixvoto.gameplay.turnmanagement;
global using com.ixvoto.gameplay.turnmanagement.turnevents;
global using com.ixvoto.quest.test;
global using UnityEngine;
global using Xunit;
global using static tests.TestWorld;
