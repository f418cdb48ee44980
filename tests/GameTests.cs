/*
 * Each test starts a fresh run. The constructor sends console output, where the stub sound device
 * writes "sound:" lines, to a StringWriter. It then seeds the random generator and calls
 * Program.Start to load the title. Commands go through Program.Run, and asserts read the scripts'
 * fields, the live objects and the returned screen text. Engine, Scenes and the scripts' statics
 * carry over from one test to the next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the start program's scenes through its commands, as a player types them, and reads the
/// results off the scripts, the scene and the screen.
/// </summary>
public class GameTests
{
    readonly StringWriter sounds = new StringWriter();

    public GameTests()
    {
        Console.SetOut(sounds);
        // Seeded before Start so the scripts' random draws repeat the same in every run.
        UnityEngine.Random.InitState(1);
        Program.Start();
    }

    /// <summary>
    /// Only the last command's screen is returned; with no commands it is null.
    /// </summary>
    static string Run(params string[] commands)
    {
        string screen = null;
        foreach (var command in commands)
            screen = Program.Run(command);
        return screen;
    }
    static Attack Piece(int player) => Scenes.Pieces[player - 1].GetComponent<Attack>();
    static Vector3 At(int x, int y) => new Vector3(x, y, 0);
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Counts live clones only, so inactive or destroyed rocks are left out.
    /// </summary>
    static int Rocks() => Engine.Live().Count(g => g.name == "Rock(Clone)");

    [Fact]
    public void TitlePickSetsPlayersAndLoadsGame()
    {
        Assert.Contains("sound: OP", sounds.ToString());
        Run("3");
        Assert.Equal((3, 3), (TurnController.MaxPlayer, TurnController.NowPlayer));
        Assert.Contains("sound: BGM1", sounds.ToString());
        Assert.Equal("GameScene", Scene);
    }

    [Fact]
    public void SetUpShowsOnlyThePiecesInPlay()
    {
        // Zeroed before the pick: the expected 1, 1, 0, 0 shows that a two-player pick sets
        // lifePlayers afresh.
        Attack.lifePlayers[0] = 0;
        Run("2");
        var tiles = Engine.Live().Where(g => g.name == "Tile(Clone)").Select(g => g.transform.position).Distinct();
        // Distinct positions within 0 to 4 on both axes; 25 means the full 5x5 board is laid.
        Assert.Equal(25, tiles.Count(p => p.x >= 0 && p.x <= 4 && p.y >= 0 && p.y <= 4));
        Assert.Equal(At(2, 0), Scenes.Pieces[0].transform.position);
        Assert.Equal(At(2, 4), Scenes.Pieces[1].transform.position);
        Assert.Equal(new[] { true, true, false, false }, Scenes.Pieces.Select(p => p.activeSelf));
        Assert.Equal(new[] { true, true, false, false }, Scenes.Plates.Select(p => p.activeSelf));
        Assert.Equal(new[] { 1, 1, 0, 0 }, Attack.lifePlayers);
        Assert.Contains("sound: Main", sounds.ToString());
        Assert.Equal((1, 0), (Scenes.Controller.turn, Scenes.Controller.attack));
    }

    [Fact]
    public void MoveStepGivesEnergyAndPassesTurn()
    {
        // Player 1 steps from (2, 0) to (2, 1), gains one energy and passes the turn; player 2 at
        // (2, 4) is then refused (2, 2), two tiles away, so a marker shows, beep plays and the
        // turn stays 2.
        Run("2", "2 1");
        Assert.Equal(At(2, 1), Scenes.Pieces[0].transform.position);
        Assert.Equal(1, Scenes.Botton.MP1);
        Assert.Equal(2, Scenes.Controller.turn);
        var screen = Run("2 2");
        Assert.Contains("can't move", screen);
        Assert.Contains("sound: beep", sounds.ToString());
        Assert.Equal(At(2, 4), Scenes.Pieces[1].transform.position);
        Assert.Equal(2, Scenes.Controller.turn);
    }

    [Fact]
    public void MoveRule_DiagonalTakenFarPieceAndRockRefused()
    {
        // Player 2 goes diagonally from (2, 4) to (1, 3). Player 3 then stays at (0, 2) for (0,
        // 4), two tiles away, for (1, 3), held by player 2, and for (1, 1), a rock slot set
        // directly with no Rock object. Energy set to 10 is still 10 after a move.
        Run("4", "3 1", "1 3");
        Assert.Equal(At(1, 3), Scenes.Pieces[1].transform.position);
        Run("0 4");
        Assert.Equal(At(0, 2), Scenes.Pieces[2].transform.position);
        Run("1 3");
        Assert.Equal(At(0, 2), Scenes.Pieces[2].transform.position);
        Scenes.Rocks.rockstance[2] = At(1, 1);
        Run("1 1");
        Assert.Equal(At(0, 2), Scenes.Pieces[2].transform.position);
        Assert.Equal(3, Scenes.Controller.turn);
        Scenes.Botton.MP3 = 10;
        Run("0 3");
        Assert.Equal(10, Scenes.Botton.MP3);
        Assert.Equal(4, Scenes.Controller.turn);
    }

    [Fact]
    public void EachLivingPlayerPicksThenMovesStartAgain()
    {
        // Four moves end the move phase with turn 0 and attack 1; four picks in column 1 land in
        // the A2 to D2 fields in player order, and a new move round starts at turn 1.
        Run("4", "2 1", "2 3", "0 1", "4 1");
        Assert.Equal((0, 1), (Scenes.Controller.turn, Scenes.Controller.attack));
        Run("1 1", "1 2", "1 3");
        Assert.Equal(4, Scenes.Controller.attack);
        Run("1 4");
        Assert.Equal((1, 0), (Scenes.Controller.turn, Scenes.Controller.attack));
        var click = Scenes.Click;
        Assert.Equal(new Vector3[] { At(1, 1), At(1, 2), At(1, 3), At(1, 4) },
            new Vector3[] { click.AttackA2, click.AttackB2, click.AttackC2, click.AttackD2 });
    }

    [Fact]
    public void AttackLandsAndPlayer3OutIsSkipped_NoFourthPick()
    {
        Run("3", "2 1", "2 3", "0 1");
        // Hp 2 so that the two picks on (0, 2) bring player 3 to 0: layer 7, off the board at (10,
        // 10), plate off, and player 2 next.
        Piece(3).Hp = 2;
        Run("0 2", "0 2", "4 4", "2 0", "2 4", "0 2");
        Assert.Contains("sound: attack", sounds.ToString());
        Assert.Equal(7, Scenes.Pieces[2].layer);
        Assert.Equal(0, Attack.lifePlayers[2]);
        Assert.False(Scenes.Plates[2].activeSelf);
        Assert.Equal(At(10, 10), Scenes.Pieces[2].transform.position);
        Assert.Equal(2, TurnController.NowPlayer);
        Assert.Equal("0", Scenes.HP[2].sprite.name);
        // Player 3's pick is skipped: two picks finish the round, and two moves then reach the
        // attack phase with player 1 next.
        Run("4 4", "4 4");
        Assert.Equal((1, 0), (Scenes.Controller.turn, Scenes.Controller.attack));
        Assert.Contains("phase: ATTACK  next: 1P", Run("2 1", "2 3"));
        Assert.Equal((0, 1), (Scenes.Controller.turn, Scenes.Controller.attack));
    }

    [Fact]
    public void Player1OutInThreePlayers_GameGoesOnToTheClearScreen()
    {
        Run("3", "2 1", "2 3", "0 1");
        // With player 1 out of three, the attack phase starts at player 2; when player 3 also
        // falls, the clear scene shows 2P.
        Piece(1).Hp = 1;
        Run("4 4", "2 0", "4 4", "2 0", "2 4");
        Assert.Contains("phase: ATTACK  next: 2P", Run("0 2"));
        Assert.Equal(7, Scenes.Pieces[0].layer);
        Assert.Equal(2, Scenes.Controller.attack);
        Run("0 1", "4 4");
        Assert.Equal(2, Scenes.Controller.turn);
        Piece(3).Hp = 1;
        Run("2 3", "0 1");
        Assert.Equal("ClearScene", Scene);
        Assert.Equal("2P", Scenes.Winner.sprite.name);
    }

    [Fact]
    public void DefeatedPlayerSkippedInFourPlayerMovesAndPicks()
    {
        Run("4", "2 1", "2 3", "0 1", "4 1");
        Piece(2).Hp = 1;
        Run("4 4", "4 4", "2 4", "4 4", "2 0", "2 4", "0 2", "4 2");
        Assert.Equal(7, Scenes.Pieces[1].layer);
        Run("4 4");
        Assert.Equal(3, Scenes.Controller.attack);
        Run("4 4", "4 4");
        Assert.Contains("next: 3P", Run("2 1"));
        Assert.Equal(3, Scenes.Controller.turn);
    }

    [Fact]
    public void ExtraAttackGivesASecondTarget()
    {
        Run("2", "2 1", "2 3");
        // Four energy pays 3 for a second target, leaving 1; the two picks land in AttackA1 and
        // AttackA2.
        Scenes.Botton.MP1 = 4;
        Run("mp");
        Assert.Equal((1, 2), (Scenes.Botton.MP1, Scenes.Controller.MaxAttackA));
        Run("1 1");
        Assert.Equal(1, Scenes.Controller.attack);
        Run("3 3");
        Assert.Equal((At(1, 1), At(3, 3)), ((Vector3)Scenes.Click.AttackA1, (Vector3)Scenes.Click.AttackA2));
        Assert.Equal(2, Scenes.Controller.attack);
        // Both targets land once; in the next round only that phase's picks land.
        Run("4 4", "2 0", "2 4", "0 4", "0 4", "1 1", "3 3");
        Assert.Equal((5, 5), (Piece(1).Hp, Piece(2).Hp));
    }

    [Fact]
    public void ExtraAttackRefusedBelow3EnergyAndAt2Targets()
    {
        Run("2", "2 1", "2 3");
        // Two energy is refused; from 9 only the first of two buys goes through, 9 - 3 = 6,
        // because two targets is the limit.
        Scenes.Botton.MP1 = 2;
        Run("mp");
        Assert.Equal((2, 1), (Scenes.Botton.MP1, Scenes.Controller.MaxAttackA));
        Scenes.Botton.MP1 = 9;
        Run("mp", "mp");
        Assert.Equal((6, 2), (Scenes.Botton.MP1, Scenes.Controller.MaxAttackA));
    }

    [Fact]
    public void RockCosts4AndLandsOnAFreeTile()
    {
        Run("4", "2 1", "2 3", "0 1", "4 1");
        // Three energy is below the cost of 4, so no rock is placed.
        Scenes.Botton.MP1 = 3;
        Run("rock 0");
        Assert.Equal((3, 0), (Scenes.Botton.MP1, Rocks()));
        // i % 3 takes slots 0, 1, 2 in turn. The live Rock count still grows by one each time, so
        // rewriting a slot leaves the older Rock object in play. Each slot's position is off every
        // piece and held by no other slot.
        for (int i = 1; i <= 20; i++)
        {
            Scenes.Botton.MP1 = 4;
            Run("rock " + i % 3);
            Assert.Equal((0, i), (Scenes.Botton.MP1, Rocks()));
            var rock = Scenes.Rocks.rockstance[i % 3];
            Assert.DoesNotContain(rock, Scenes.Pieces.Select(p => p.transform.position));
            Assert.Equal(i % 3, Array.IndexOf(Scenes.Rocks.rockstance, rock));
        }
    }

    [Fact]
    public void NumbersAndIndicatorsFollowTheGame()
    {
        var screen = Run("2", "2 1");
        Assert.Contains("phase: MOVE  next: 2P", screen);
        Assert.Contains("1P  HP 5  energy 1", screen);
        Assert.Contains("phase: ATTACK  next: 1P", Run("2 3"));
        Assert.Contains("phase: ATTACK  next: 2P", Run("2 4"));
        Assert.Contains("phase: MOVE  next: 1P", Run("1 1"));
        // Player 2 steps onto (2, 4), the tile player 1 picked, and after its second move shows HP
        // 4 and energy 2.
        Assert.Contains("2P  HP 4  energy 2", Run("2 0", "2 4"));
    }

    [Fact]
    public void LastPlayerStandingWinsAndBackStartsFresh()
    {
        Run("2", "2 1", "2 3");
        Piece(1).Hp = 1;
        Assert.Contains("winner: 2P", Run("4 4", "2 0", "2 0", "2 4"));
        Assert.Equal("ClearScene", Scene);
        Assert.Contains("sound: ED", sounds.ToString());
        Run("back");
        Assert.Equal("TitleScene", Scene);
        // A new pick after back resets lifePlayers, NowPlayer, Hp and energy from the finished
        // game.
        Run("4");
        Assert.Equal(new[] { 1, 1, 1, 1 }, Attack.lifePlayers);
        Assert.Equal(4, TurnController.NowPlayer);
        Assert.Equal((5, 0), (Piece(1).Hp, Scenes.Botton.MP1));
    }

    [Fact]
    public void NeonIsOnForOneSecond()
    {
        Run("2");
        var neon = Scenes.Plates[0].GetComponent<Animator>();
        // Frames run until the neon turns on, capped at 200000 so a flag that is never set fails
        // the test rather than looping forever; it stays on for 58 more frames and is off two
        // frames later, about the 60 frames of one second.
        for (int frame = 0; frame < 200000 && !neon.GetBool("NeonPL1"); frame++)
            Engine.Frame();
        Assert.True(neon.GetBool("NeonPL1"));
        for (int frame = 0; frame < 58; frame++)
            Engine.Frame();
        Assert.True(neon.GetBool("NeonPL1"));
        Engine.Frame();
        Engine.Frame();
        Assert.False(neon.GetBool("NeonPL1"));
    }
}
