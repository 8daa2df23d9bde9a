/*
 * Builds small boards piece by piece and checks the grid queries that movement, discovery, doors
 * and combat answer for a given cell. Each test lays its pieces out inside one Engine.Build or
 * Build call, then asks questions of single cells. A cell is addressed by x and z, with y always
 * 0.
 */
using System.Collections.Generic;
using com.ixvoto.gameplay.combat;
using com.ixvoto.gameplay.discovery;
using com.ixvoto.gameplay.doors;
using com.ixvoto.gameplay.movement;

namespace tests;

/// <summary>CollisionTest, RoomManager, BFSearch/HeroMovement and AttackLogic on small boards.</summary>
public class BoardTests
{
    [Fact]
    public void CellContainsSeesTheTaggedColliderOnThatCellAndNotItsNeighbours()
    {
        Begin();
        GameObject wall = null;
        Engine.Build(() => wall = Piece("Wall", 3, 3));

        // The tuple checks three cases at once: the tagged cell, its right-hand neighbour, and the
        // same cell under a tag it does not carry.
        Assert.Equal((true, false, false), (CollisionTest.CellContains(Cell(3, 3), "Wall"), CollisionTest.CellContains(Cell(4, 3), "Wall"), CollisionTest.CellContains(Cell(3, 3), "Door")));
        // The overload that takes several tags is satisfied by any one of them, and it hands back
        // the collider it found, so the caller gets the piece itself.
        Assert.True(CollisionTest.CellContains(Cell(3, 3), new[] { "Hero", "Wall" }, out Collider hit));
        Assert.Same(wall, hit.gameObject);
    }

    [Fact]
    public void RoomsMapTheirCellsAndAShownEnemySharesAHerosRoomOrCorridor()
    {
        Begin();
        GameObject hero = null, hiddenInRoom = null, hiddenInCorridor = null;
        Engine.Build(() =>
        {
            // Room 1 spans x 1 to 3 and z 1 to 2, and room 2 spans x 6 to 7 over the same rows,
            // which leaves x 4 to 5 between them as corridor.
            Room(1, 1, 1, 3, 2);
            Room(2, 6, 1, 7, 2);
            hero = Piece("Hero", 2, 2);
            Enemy(6, 1);
            hiddenInRoom = Enemy(1, 1, false);
            hiddenInCorridor = Enemy(12, 8, false);
        });

        // Cells outside every room map to -1: (4,1) lies between the rooms and (2,3) lies just
        // above room 1.
        Assert.Equal(new[] { 1, 1, 2, -1, -1 }, new[] { Cell(1, 1), Cell(3, 2), Cell(7, 1), Cell(4, 1), Cell(2, 3) }.Select(RoomManager.LocationToRoom).ToArray());
        // Positions come row by row, with x rising inside each z row, so the first three are z =
        // 1.
        Assert.Equal(new[] { Cell(1, 1), Cell(2, 1), Cell(3, 1), Cell(1, 2), Cell(2, 2), Cell(3, 2) }, RoomManager.RoomToPositions(1));
        Assert.Empty(RoomManager.RoomToPositions(9));

        // The only shown enemy is at (6,1), in room 2, so the hero in room 1 shares nothing with
        // it.
        Assert.False(RoomManager.SharesRoomOrHallwayWithEnemy(hero));
        // At (4,1) the hero stands in the corridor. The corridor enemy at (12,8) is far away but
        // still hidden, so the answer stays false.
        hero.transform.position = new Vector3(4, 0, 1);
        Assert.False(RoomManager.SharesRoomOrHallwayWithEnemy(hero));
        // Once shown, the enemy counts even at (12,8). Any two corridor cells share room -1, so
        // distance plays no part.
        hiddenInCorridor.GetComponent<VisibilityActivator>().ServerActivateVisible();
        Assert.True(RoomManager.SharesRoomOrHallwayWithEnemy(hero));
        // Back in room 1, the shown enemies are in room 2 and the corridor, and the enemy in room
        // 1 is still hidden.
        hero.transform.position = new Vector3(2, 0, 2);
        Assert.False(RoomManager.SharesRoomOrHallwayWithEnemy(hero));
        hiddenInRoom.GetComponent<VisibilityActivator>().ServerActivateVisible();
        Assert.True(RoomManager.SharesRoomOrHallwayWithEnemy(hero));
    }

    /// <summary>
    /// z=2:  D  W  .  .
    /// z=1:  H  h  .  .      H moves; h another hero; E an enemy; D a closed door; W a wall
    /// z=0:  .  E  .  .      (x = 0 is the board's edge)
    /// </summary>
    [Fact]
    public void HeroMovesAroundWallsDoorsAndEnemiesAndThroughHeroes()
    {
        Begin();
        HeroMovement movement = null;
        Door door = null;
        Engine.Build(() =>
        {
            movement = Piece("Hero", 0, 1).AddComponent<HeroMovement>();
            Piece("Hero", 1, 1);
            Enemy(1, 0);
            door = Networked<Door>("Door", 0, 2);
            Piece("Wall", 1, 2);
        });

        // With one step, (1,1) holds a hero, (1,0) holds an enemy, (0,2) is the closed door and x
        // = -1 is off the board, which leaves only (0,0).
        Assert.Equal("0,0", Cells(movement.GetAllowedMovementDestinations(1)));
        // A second step lets H pass through the hero at (1,1) to reach (2,1). The hero's own cell
        // is crossed but never offered as a destination.
        Assert.Equal("0,0 2,1", Cells(movement.GetAllowedMovementDestinations(2)));
        // Three steps go on from (2,1) to (2,0), (2,2) and (3,1). From (0,0) nothing new opens,
        // because the enemy blocks (1,0).
        Assert.Equal("0,0 2,0 2,1 2,2 3,1", Cells(movement.GetAllowedMovementDestinations(3)));
        // The path leaves out the start cell and ends on the target, so its length equals the
        // steps spent.
        Assert.Equal("1,1 2,1 2,0", string.Join(" ", movement.GetPathToCell(Cell(2, 0)).Select(c => $"{c.x},{c.z}")));
        // An occupied cell and an off-board cell both give an empty path rather than null.
        Assert.Empty(movement.GetPathToCell(Cell(1, 0)));
        Assert.Empty(movement.GetPathToCell(Cell(-1, 1)));

        // Opening the door turns (0,2) into a one-step destination. The set of destinations is
        // worked out again on each call.
        door.ServerOpen();
        Assert.Equal("0,0 0,2", Cells(movement.GetAllowedMovementDestinations(1)));
    }

    [Fact]
    public void EnemyPathLeadsToTheNearestHeroOrIsNullWhenWalledIn()
    {
        Begin();
        EnemyController enemy = null;
        Engine.Build(() =>
        {
            Piece("Hero", 1, 1);
            Piece("Hero", 9, 9);
            Piece("Wall", 3, 0);
            Piece("Wall", 3, 1);
            enemy = Enemy(4, 0).GetComponent<EnemyController>();
            Piece("Wall", 24, 0);
            Piece("Wall", 25, 1);
        });

        Vector3Int[] path = BFSearch.GetPathToClosestHero(enemy);
        // The walls at (3,0) and (3,1) force a detour. One shortest way is (4,1), (4,2), (3,2),
        // (2,2), (2,1), (1,1), which makes 6 steps. The hero at (9,9) is 14 away, so it loses.
        Assert.Equal(6, path.Length);
        Assert.Equal(Cell(1, 1), path.Last());
        // Zipping with the path shifted by the start cell checks that every step, the first one
        // included, moves exactly one cell orthogonally.
        Assert.All(path.Zip(path.Prepend(Cell(4, 0))), step => Assert.Equal(1, Mathf.Abs(step.First.x - step.Second.x) + Mathf.Abs(step.First.z - step.Second.z)));

        // At (25,0) the walls at (24,0) and (25,1) leave no step open, and the search reports this
        // as null, not as an empty array.
        enemy.transform.position = new Vector3(25, 0, 0);
        Assert.Null(BFSearch.GetPathToClosestHero(enemy));
    }

    [Fact]
    public void HeroesAttackByTheirWeaponsReachAndSightEnemiesTheHeroNextToThem()
    {
        Host();
        GameObject wizard = null;
        var targets = new Dictionary<string, GameObject>();
        Build(() =>
        {
            wizard = Hero(HeroType.Wizard, 5, 5);
            targets["adjacent"] = Piece("Enemy", 4, 5);
            targets["diagonal"] = Piece("Enemy", 6, 6);
            targets["inline"] = Piece("Enemy", 5, 2);
            targets["behind-wall"] = Piece("Enemy", 8, 5);
            Piece("Wall", 7, 5);
            targets["behind-hero"] = Piece("Enemy", 5, 9);
            Piece("Hero", 5, 7);
            targets["off-line"] = Piece("Enemy", 7, 8);
        });
        // The names come out in the dictionary's insertion order, so each expected string lists
        // the reachable targets in the order they were added.
        string Reach() => string.Join(" ", targets.Where(t => AttackLogic.IsValidHeroAttack(wizard, t.Value)).Select(t => t.Key));

        // The wizard's dagger, given each reach in turn as the inspector would.
        WeaponItem dagger = (WeaponItem)wizard.GetComponent<Equipment>().GetItemInSlot(EquipLocation.Weapon);
        // The try block turns the dagger through each attackType in turn. The finally block puts
        // back Adjacent, the reach the first assertion shows, even if an assertion fails.
        try
        {
            Assert.Equal("adjacent", Reach());
            Engine.SetField(dagger, "attackType", AttackTypes.HorizontalOrAdjacent);
            Assert.Equal("adjacent diagonal", Reach());
            Engine.SetField(dagger, "attackType", AttackTypes.RangedOnly);
            Assert.Equal("inline", Reach());
            Engine.SetField(dagger, "attackType", AttackTypes.AdjacentOrThrown);
            Assert.Equal("adjacent inline", Reach());
            wizard.GetComponent<Equipment>().RemoveItem(EquipLocation.Weapon);
            Assert.Equal("adjacent", Reach());
        }
        finally
        {
            // This runs whether or not the assertions above pass, so later code sees the dagger's
            // starting reach.
            Engine.SetField(dagger, "attackType", AttackTypes.Adjacent);
        }

        // An enemy standing at (5,6), orthogonally next to the wizard, finds him as its target.
        Assert.True(AttackLogic.IsValidEnemyAttack(Cell(5, 6), out GameObject target));
        Assert.Same(wizard, target);
        Assert.False(AttackLogic.IsValidEnemyAttack(Cell(6, 4), out target));
        Assert.Null(target);
        // Enemies only strike orthogonally: (5,4) touches the wizard's side, but (6,4) only
        // touches his corner.
        Assert.Equal((true, false), (AttackLogic.CanEnemyAttackHeroFrom(Cell(5, 4), wizard), AttackLogic.CanEnemyAttackHeroFrom(Cell(6, 4), wizard)));
        // Eight damage takes the wizard to 0, and a hero at 0 is no longer a target, even from a
        // cell that worked a moment ago.
        wizard.GetComponent<HeroStats>().TakeDamage(8);
        Assert.False(AttackLogic.IsValidEnemyAttack(Cell(5, 6), out _));
    }

    /// <summary>"x,z" of each cell, sorted, space separated.</summary>
    private static string Cells(IEnumerable<Vector3Int> cells) =>
        string.Join(" ", cells.OrderBy(c => c.x).ThenBy(c => c.z).Select(c => $"{c.x},{c.z}"));
}
