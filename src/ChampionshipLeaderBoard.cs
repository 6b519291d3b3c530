/*
 * Builds the championship standings screen when Activate is called. It picks how many racer rows
 * to show from the game type and fills each row's name, point gain and total from GameManager. It
 * then colors the rows, makes the human rows flash, and sorts the rows in place by total points by
 * swapping label contents. The swaps go through MovePlayerToPosition and MoveTweenColor, which
 * keep texts, colors, highlights and GameManager.lastPlayersOrder moving together. After sorting,
 * it records race orders, advances the cup and picks the next scene and menu, using
 * CheckCupVictory once the cup is finished. Last, it awards and saves tokens by previous standing;
 * the helpers rely on the references and racer count that Activate stores.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Activate is the public entry point; the other methods are private helpers it calls while sorting
/// rows and when checking for a cup win.
/// </summary>
public class ChampionshipLeaderBoard : MonoBehaviour {

    [System.Serializable]
    public class ChampionPosition {
        public int points;
        public int playerNum;
        public ChampionPosition( int num, int num2 ) {
        playerNum = num;
        points = num2;
            Debug.Log( "Well Done" );
        }

    }

    /// <summary>
    /// Number of racer rows in use, set by Activate from the game type and cup. It is static, so
    /// every instance shares it, and CheckCupVictory reads it to bound its loops.
    /// </summary>
    static int globalPlayers;

    //Label lists

    public UILabel[] playerNames;
    /// <summary>
    /// This array and the name, total and number arrays beside it are indexed by row: entry i of
    /// each belongs to the same leaderboard row, and sorting swaps contents across all of them
    /// together. pointsVariations may be empty, and every use of it checks its length first.
    /// </summary>
    public UILabel[] pointsVariations;
    public UILabel[] totalPoints;
    public UILabel[] numbers;

    public bool sorted;
    public bool sorted2;

    //new Colors on Unity 5 for Legacy :(

    Color32 customWhite = new Color32( 160, 160, 160, 255 ); // Old White color
    /// <summary>
    /// Color32 values convert to Color when assigned, so these extra shades can sit in the fixed
    /// two-row palettes used for two-player rows.
    /// </summary>
    Color32 customFosforo = new Color32( 174, 255, 0, 255 ); // Acid Green color
    Color32 customPurpura = new Color32( 152, 46, 109, 255 ); // Purpura color

    /*-------------------------- VARIABLES ---------------------------*/

    GameManager gameManager;

    GameMaster gameMaster;

    DirectorUp directorUp;

    ChampionPosition[] positions;
    CameraRig cameraRig;

    /// <summary>
    /// Runs the whole standings update in one pass, and the order of its steps matters. Rows are
    /// filled and colored before sorting. Sorting must finish before orders and final positions are
    /// read back from the sorted labels. The cup is advanced before laps and the next scene are
    /// read from it.
    /// </summary>
    public void Activate () {

        gameManager = GameManager.Instance;

        gameMaster = GameMaster.Instance;

        directorUp = FindObjectOfType<DirectorUp>();

        // F1 takes the count from DirectorUp. Rally and NASCAR take it from the current cup when
        // one exists, or else from DirectorUp. OR is fixed at 8. Any other game type leaves the
        // static value from the previous call.
        switch ( gameMaster.gameType ) {
        case GameType.OR:
            globalPlayers = 8;
            break;
        case GameType.F1:
                globalPlayers = DirectorUp._numRacersF1;
                break;
            case GameType.RALLY:
        case GameType.NASCAR:
                if ( DirectorUp._cup != null )
                    globalPlayers = DirectorUp._cup.NumRacers;
                else {
                globalPlayers = DirectorUp._numRacers;
            }
            break;
        }

        //Deactivating all PlayedNames and TextPoints for unused numberPlayers

        for ( int i = 0; i < 20; i++ ) {

            // Only the first 20 slots are handled. Slots below globalPlayers are shown and the
            // rest hidden, and each array's length is checked because the arrays may be shorter.
            // With 12 racers, slots 0-11 show and 12-19 hide.
            if ( playerNames.Length > i )
                playerNames[ i ].gameObject.SetActive( i < globalPlayers );
            if ( totalPoints.Length > i ) {
                totalPoints[ i ].gameObject.SetActive( i < globalPlayers );
                // The total's parent object is toggled as well, so anything under that parent
                // hides along with the label.
                totalPoints[ i ].transform.parent.gameObject.SetActive( i < globalPlayers );
            }
            if ( numbers.Length > i )
                numbers[ i ].gameObject.SetActive( i < globalPlayers );
            if ( pointsVariations.Length > i )
                pointsVariations[ i ].gameObject.SetActive( i < globalPlayers );
        }


        //Deactivate the race UI

        if ( gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR ) {
            // Hides the objects named _UI0 to _UI3 for the race game types. Find runs twice per
            // object: once to test for it and once to disable it.
            if (GameObject.Find("_UI0"))
                GameObject.Find("_UI0").SetActive(false);
            if (GameObject.Find("_UI1"))
                GameObject.Find("_UI1").SetActive(false);
            if (GameObject.Find("_UI2"))
                GameObject.Find("_UI2").SetActive(false);
            if (GameObject.Find("_UI3"))
                GameObject.Find("_UI3").SetActive(false);
        }


        //set it to match the arrays indexes
        //and get name from gameManager

        /*-----------------------------*/
        //creating the names list
        List<string> names = new List<string>();
        //add player
        if ( gameMaster.TwoPlayers ) {
            // names[0] is the local player: "Player 1" in two-player games, the nickname (or the
            // PC user name when the nickname is empty) in rally and NASCAR, and otherwise
            // "Player". Final positions are later found by matching these same strings against row
            // text.
            names.Add( "Player 1" );
        } else 
        if ( gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR ) {
            names.Add( Manager_User._currentUserNickName.Equals( "" ) ? Manager_User._pcUserName : Manager_User._currentUserNickName );
        } else {
            names.Add( "Player" );
        }

        // add Player2
        if ( gameMaster.TwoPlayers ) {
            // Overwrites AInames[1] so the second row shows the second human. Outside two-player
            // mode the stored realP2Name is used, except in rally, where AInames[1] is left as it
            // is.
            GameManager.Instance.AInames[ 1 ] = "Player 2";
        } else if (gameMaster.gameType != GameType.RALLY) {
			GameManager.Instance.AInames[ 1 ] = GameManager.Instance.realP2Name;
		}

        //GameManager for the other names
        //here is ajusted the global AI players
        for ( int i = 0; i < globalPlayers - 1; i++ ) {
            // Rows 1 to globalPlayers-1 take AInames[1] onward, so names ends with globalPlayers
            // entries. With 8 racers, names holds the player plus AInames[1] to AInames[7].
            names.Add( gameManager.AInames[ i + 1 ] );
        }




        //getting the total points
        List<int> points = new List<int>( gameManager.CupPoints );
        // Both lists are copies built from the GameManager arrays, so reversing them below leaves
        // the GameManager cup totals and gains unchanged.
        List<int> pointsVariation = new List<int>( gameManager.PointsVariation );



        // color is declared outside the row loop, so any branch below that sets nothing leaves the
        // row with the previous row's color.
        Color color = Color.white;
        // Set when any circuit points entry for the active mode is above zero. Only then does the
        // row loop seed lastPlayersOrder.
        bool hasRaced = false;
        if ( gameMaster.TwoPlayers ) {
            for ( int i = 0; i < gameMaster.circuitPoints1.Length; i++ ) {
                if ( gameMaster.circuitPoints1[ i ] > 0 ) {
                    hasRaced = true;
                    break;
                }
            }
        } else {
            for ( int i = 0; i < gameMaster.circuitPoints.Length; i++ ) {
                if ( gameMaster.circuitPoints[ i ] > 0 ) {
                    hasRaced = true;
                    break;
                }
            }
        }

        // In the F1 main scene with circuit index 0, names and points are reversed so the human
        // rows move to the bottom. The color code below checks the same condition and looks for
        // the player at row globalPlayers-1.
        if ( SceneManager.GetActiveScene().name == "F1MainScene" ) {
            if ( gameMaster.TwoPlayers ) {
                if ( gameMaster.raceCircuit1 == 0 ) {
                    //swap the arrays

                    string[] tempNames = new string[ names.Count ];
                    int[] tempPoints = new int[ points.Count ];

                    for ( int i = 0; i < tempNames.Length; i++ ) {
                        // Each list is read from its own end. With 4 names [P, A1, A2, A3] the
                        // result is [A3, A2, A1, P], and 4 totals are reversed the same way.
                        tempNames[ i ] = names[ names.Count - 1 - i ];
                        tempPoints[ i ] = points[ points.Count - 1 - i ];
                    }

                    // The reversed values are copied back into the lists, since names and points
                    // are read by index in the row loop.
                    for ( int i = 0; i < names.Count; i++ ) {
                        names[ i ] = tempNames[ i ];
                        points[ i ] = tempPoints[ i ];
                    }
                }
            } else {
                // Same reversal for single-player games, keyed on raceCircuit instead of
                // raceCircuit1.
                if ( gameMaster.raceCircuit == 0 ) {
                    //swap the arrays

                    string[] tempNames = new string[ names.Count ];
                    int[] tempPoints = new int[ points.Count ];

                    for ( int i = 0; i < tempNames.Length; i++ ) {
                        tempNames[ i ] = names[ names.Count - 1 - i ];
                        tempPoints[ i ] = points[ points.Count - 1 - i ];
                    }

                    for ( int i = 0; i < names.Count; i++ ) {
                        names[ i ] = tempNames[ i ];
                        points[ i ] = tempPoints[ i ];
                    }
                }
            }
        }

        //Setting the names
        //and apply color to their names

        for ( int i = 0; i < names.Count; i++ ) {
            if ( i < names.Count ) {
                playerNames[ i ].text = names[ i ];
            }

            // The gain label is filled only when a gain exists for that row and the array is not
            // empty, with a leading plus sign, so 10 shows as "+10".
            if ( pointsVariation.Count > i && pointsVariations.Length != 0 ) {
                pointsVariations[ i ].text = "+" + pointsVariation[ i ].ToString();
            }
            // The sort parses this text back into an int, so it has to stay a plain integer
            // string.
            totalPoints[ i ].text = points[ i ].ToString();
            if ( gameMaster.TwoPlayers ) {
                if ( !gameMaster.isTraining1 && gameManager.cType == ChampionType.Traditional ) {
                    if ( hasRaced == true ) {
                        // Seeds lastPlayersOrder with 1-based row numbers, so row 0 gets 1. The
                        // sort then swaps these along with the rows, so afterwards each slot holds
                        // the pre-sort row number of the racer ranked there.
                        GameManager.Instance.lastPlayersOrder[ i ] = i + 1;
                    }
                }
            } else
                if ( !gameMaster.isTraining && gameManager.cType == ChampionType.Traditional ) {
                if ( hasRaced == true ) {
                    GameManager.Instance.lastPlayersOrder[ i ] = i + 1;
                }
            }

            //color the names, so it will be ok sorted

            if ( gameManager.GameplayMode == GameMode.Multiplayer ) {
                // In multiplayer mode only rows 0-3 get fixed colors; later rows keep whatever
                // color the previous row left.
                switch ( i ) {
                case 0: color = Color.red; break;
                case 1: color = Color.blue; break;
                case 2: color = Color.green; break;
                case 3: color = Color.yellow; break;
                default: break;
                }
            } else if ( gameMaster.TwoPlayers ) {
                if ( gameMaster.raceCircuit1 == 0 && SceneManager.GetActiveScene().name == "F1MainScene" ) {
                    // Reversed two-player layout: the last row (player 1) and the second-to-last
                    // row (player 2) take the human car colors and flash. Other rows take the AI
                    // car color at the same index and have any flash turned off. Rows at or past
                    // globalPlayers take player 1's color without flashing.
                    if ( directorUp.UseCarControllerColor ) {
                        if ( i == globalPlayers - 1 || i >= globalPlayers ) {
                            color = DirectorUp._humanCarPrefabs[ 0 ].GetComponent<CarController>().leaderboardColor;
                            if ( i == globalPlayers - 1 ) {
                                AddTweenColor( color, i );
                            }
                        } else if ( i == globalPlayers - 2 ) {
                            color = DirectorUp._humanCarPrefabs[ 1 ].GetComponent<CarController>().leaderboardColor;
                            AddTweenColor( color, i );
                        } else {
                            color = gameManager.Cup.aiCarPrefabs[ i ].GetComponent<CarController>().leaderboardColor;
                            TweenColor changeColor = playerNames[ i ].gameObject.GetComponent<TweenColor>();
                            if ( changeColor != null ) {
                                changeColor.enabled = false;
                            }
                        }
                    } else {
                        // Fixed palette for the reversed layout, mirrored from the unreversed one
                        // so each racer keeps the color it would have before reversal: slot 19
                        // here matches slot 0 there, and slot 18 matches slot 1.
                        switch ( i ) {
                        case 19:
                            color = Color.black;
                            break;
                        case 18:
                            color = Color.black;
                            break;
                        case 17:
                            color = Color.blue;
                            break;
                        case 16:
                            color = Color.blue;
                            break;
                        case 15:
                            color = Color.red;
                            break;
                        case 14:
                            color = Color.red;
                            break;
                        case 13:
                            color = Color.green;
                            break;
                        case 12:
                            color = Color.green;
                            break;
                        case 11:
                            color = Color.yellow;
                            break;
                        case 10:
                            color = Color.yellow;
                            break;
                        case 9:
                            color = Color.magenta;
                            break;
                        case 8:
                            color = Color.magenta;
                            break;
                        case 7:
                            color = customWhite;
                            break;
                        case 6:
                            color = customWhite;
                            break;
                        case 5:
                            color = Color.cyan;
                            break;
                        case 4:
                            color = Color.cyan;
                            break;
                        case 3:
                            color = customFosforo;
                            break;
                        case 2:
                            color = customFosforo;
                            break;
                        case 1:
                            color = customPurpura;
                            break;
                        case 0:
                            color = customPurpura;
                            break;
                        default: break;
                        }
                    }
                } else {
                    // Unreversed two-player layout: row 0 is player 1 and row 1 is player 2, and
                    // both flash. AI rows read aiCarPrefabs[i - 1], so row 2 uses aiCarPrefabs[1].
                    if ( directorUp.UseCarControllerColor ) {
                        if ( i == 0 || i >= globalPlayers ) {
                            color = DirectorUp._humanCarPrefabs[ 0 ].GetComponent<CarController>().leaderboardColor;
                            if ( i == 0 ) {
                                AddTweenColor( color, i );
                            }
                        } else if ( i == 1 ) {
                            color = DirectorUp._humanCarPrefabs[ 1 ].GetComponent<CarController>().leaderboardColor;
                            AddTweenColor( color, i );
                        } else {
                            color = gameManager.Cup.aiCarPrefabs[ i - 1 ].GetComponent<CarController>().leaderboardColor;
                            TweenColor changeColor = playerNames[ i ].gameObject.GetComponent<TweenColor>();
                            if ( changeColor != null ) {
                                changeColor.enabled = false;
                            }
                        }
                    } else {
                        // Colors go in pairs of rows: 0-1 black, 2-3 blue, and so on up to 18-19.
                        // Rows past 19 keep the previous color.
                        switch ( i ) {
                        case 0:
                            color = Color.black;
                            break;
                        case 1:
                            color = Color.black;
                            break;
                        case 2:
                            color = Color.blue;
                            break;
                        case 3:
                            color = Color.blue;
                            break;
                        case 4:
                            color = Color.red;
                            break;
                        case 5:
                            color = Color.red;
                            break;
                        case 6:
                            color = Color.green;
                            break;
                        case 7:
                            color = Color.green;
                            break;
                        case 8:
                            color = Color.yellow;
                            break;
                        case 9:
                            color = Color.yellow;
                            break;
                        case 10:
                            color = Color.magenta;
                            break;
                        case 11:
                            color = Color.magenta;
                            break;
                        case 12:
                            color = customWhite;
                            break;
                        case 13:
                            color = customWhite;
                            break;
                        case 14:
                            color = Color.cyan;
                            break;
                        case 15:
                            color = Color.cyan;
                            break;
                        case 16:
                            color = customFosforo;
                            break;
                        case 17:
                            color = customFosforo;
                            break;
                        case 18:
                            color = customPurpura;
                            break;
                        case 19:
                            color = customPurpura;
                            break;
                        default: break;
                        }
                    }
                }
            } else
        if ( gameMaster.raceCircuit == 0 && SceneManager.GetActiveScene().name == "F1MainScene" ) {
                // Reversed single-player layout: the player sits in the last row and flashes. Rows
                // at or past globalPlayers also take the human car color, but their flash is
                // turned off. AI rows use aiCarPrefabs at the same index.
                if ( directorUp.UseCarControllerColor ) {
                    if ( i == globalPlayers - 1 || i >= globalPlayers ) {
                        color = DirectorUp._humanCarPrefabs[ 0 ].GetComponent<CarController>().leaderboardColor;
                        if ( i == globalPlayers - 1 ) {
                            AddTweenColor( color, i );
                        } else {
                            TweenColor changeColor = playerNames[ i ].gameObject.GetComponent<TweenColor>();
                            if ( changeColor != null ) {
                                changeColor.enabled = false;
                            }
                        }
                    } else {
                        color = gameManager.Cup.aiCarPrefabs[ i ].GetComponent<CarController>().leaderboardColor;
                        TweenColor changeColor = playerNames[ i ].gameObject.GetComponent<TweenColor>();
                        if ( changeColor != null ) {
                            changeColor.enabled = false;
                        }
                    }
                } else {
                    // Without car controller colors, rows index the DirectorUp AI color table
                    // directly and fall back to the default color when the table is too short.
                    if ( DirectorUp._IAColor.Length > i ) {
                        color = DirectorUp._IAColor[ i ];
                    } else {
                        color = DirectorUp._IADefaultColor;
                    }
                }
            } else {
                // Default single-player layout: row 0 is the player, flashed with either the car
                // color or the P1 color. AI row i uses aiCarPrefabs[i - 1], so row 3 reads
                // aiCarPrefabs[2], or else the AI color table at index i.
                if ( i == 0 || i >= globalPlayers ) {
                    if ( DirectorUp._UseCarControllerColor )
                        color = DirectorUp._humanCarPrefabs[ 0 ].GetComponent<CarController>().leaderboardColor;
                    else
                        color = DirectorUp._p1Color;
                    if ( i == 0 ) {
                        AddTweenColor( color, i );
                    }
                } else {
                    if ( DirectorUp._UseCarControllerColor )
                        color = GameManager.Instance.Cup.aiCarPrefabs[ i - 1 ].GetComponent<CarController>().leaderboardColor;
                    else {
                        if ( DirectorUp._IAColor.Length > i ) {
                            color = DirectorUp._IAColor[ i ];
                        } else {
                            color = DirectorUp._IADefaultColor;
                        }
                    }
                    TweenColor changeColor = playerNames[ i ].gameObject.GetComponent<TweenColor>();
                    if ( changeColor != null ) {
                        changeColor.enabled = false;
                    }
                }
            }

            // Every label in a row gets the same color. MovePlayerToPosition relies on this when
            // it copies only the name color across a whole row.
            playerNames[ i ].color = color;
            if ( pointsVariations.Length != 0 )
                pointsVariations[ i ].color = color;
            totalPoints[ i ].color = color;
            numbers[ i ].color = color;
        }

        //Sorting the list by total points

        if ( gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR ) {

            // The camera rig is looked up once and kept in the field for later calls. When one is
            // found, its minimaps and UI are hidden behind the standings.
            if (!cameraRig)
                cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers();
            if (cameraRig != null) {
                cameraRig.DisableAllMinimap();
                cameraRig.DisableAllUI();
            }


            // When no object named _UI exists, the code logs a message and sorts. The else branch
            // runs the same sort with a different log message.
            if (!GameObject.Find("_UI")) {
                Debug.Log("it is not first race, it would be sorted by score");
                // Exchange sort, descending by total. Whenever a later row has more points than
                // row i, the two rows swap, so row i ends up with the highest remaining total;
                // ties never swap. Totals [3, 7, 5]: at i=0 row 1 swaps in, giving [7, 3, 5]; at
                // i=1 row 2 swaps in, giving [7, 5, 3].
                for ( int i = 0; i < globalPlayers; i++ ) {
                    for ( int j = i + 1; j < globalPlayers; j++ ) {
                        if ( int.Parse( totalPoints[ i ].text ) < int.Parse( totalPoints[ j ].text ) ) {
                            // MovePlayerToPosition swaps texts, colors and order entries.
                            // MoveTweenColor then swaps the flashing highlight so it stays with
                            // the human row.
                            MovePlayerToPosition( j, i );
                            MoveTweenColor( j, i );
                        }
                    }
                }
            } else {
                for ( int i = 0; i < globalPlayers; i++ ) {
                    for ( int j = i + 1; j < globalPlayers; j++ ) {
                        if ( int.Parse( totalPoints[ i ].text ) < int.Parse( totalPoints[ j ].text ) ) {
                            MovePlayerToPosition( j, i );
                            MoveTweenColor( j, i );
                        }
                    }
                }
                Debug.Log("not in main menu, no need to invert list");
            }
        } else {
            for ( int i = 0; i < globalPlayers; i++ ) {
                for ( int j = i + 1; j < globalPlayers; j++ ) {
                    if ( int.Parse( totalPoints[ i ].text ) < int.Parse( totalPoints[ j ].text ) ) {
                        MovePlayerToPosition( j, i );
                        MoveTweenColor( j, i );
                    }
                }
            }
        }

        //gaurrdar en Lista las posiciones de los Player, para utilizarlas de referencia de los karts en el cupLastPositions            
        if ( gameManager.cup.SeasonChampionship || DirectorUp._cup.sortPlayersByPoints ) {
            // For rally and NASCAR, builds lastPlayerPointsOrder from the sorted rows. Each row
            // whose name matches AInames[j + 1] gets j + 2, and the first row left at 0 gets 1 for
            // the player. Sorted names [AInames[2], player, AInames[1]] give [3, 0, 2] and then
            // [3, 1, 2].
            if ( ( gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR ) ) {

                gameManager.lastPlayerPointsOrder = new int[ DirectorUp._cup.NumRacers ];
                for ( int i = 0; i < gameManager.lastPlayerPointsOrder.Length; i++ ) {
                    gameManager.lastPlayerPointsOrder[ i ] = 0;
                }

                for ( int i = 0; i < gameManager.lastPlayerPointsOrder.Length; i++ ) {
                    for ( int j = 0; j < gameManager.Cup.aiCarPrefabs.Length; j++ ) {
                        // Matching is by label text and stops at the first AI with the same name,
                        // so two AI sharing a name would map to the lower index.
                        if ( playerNames[ i ].text.Equals( gameManager.AInames[ j + 1 ] ) ) {
                            gameManager.lastPlayerPointsOrder[ i ] = j + 2;
                            break;
                        }
                    }
                }

                for ( int i = 0; i < playerNames.Length; i++ ) {
                    if ( gameManager.lastPlayerPointsOrder[ i ] == 0 ) {
                        gameManager.lastPlayerPointsOrder[ i ] = 1;  //Player
                        break;
                    }
                }
            }
        }


        if ( DirectorUp._cup != null && DirectorUp._cup.sortPlayersByPoints == true && DirectorUp._cup.SeasonChampionship == false ) {
            // Assigns the same array object, so both fields refer to one array and a later write
            // through either field is seen by both.
            gameManager.lastPlayersOrder = gameManager.lastPlayerPointsOrder;
        }







        //Setting gameProgress (1/3)
        if ( gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR ) {
            // Progress, achievements and the track advance run only outside the DirectorUp main
            // menu scene and outside training. OR games advance the track in every case.
            if ( SceneManager.GetActiveScene().name != directorUp.mainMenuScene ) {
                Debug.Log("Se esta jodiendo");
                if ( !gameMaster.isTraining && !gameMaster.isTraining1 ) {
                    //Checking if any player won
                    bool testProgress = false;
                    // A previous standing of 1 means a win. In two-player mode, a win by either
                    // player counts.
                    if ( gameMaster.TwoPlayers ) {
                        if ( gameMaster.previousStanding1 == 1 || gameMaster.previousStanding2 == 1 ) {
                            testProgress = true;
                        }
                    } else if ( gameMaster.previousStanding == 1 ) {
                        testProgress = true;
                    }

                    // Progress is set to 10 times (lastUnlockedCircuit + 1), so
                    // lastUnlockedCircuit 2 gives 30. This is skipped while XboxName is still
                    // "Player".
                    if ( gameMaster.XboxName != "Player" ) {
                        //start increasing the game progress
                        gameMaster.SetGameProgress(10 * (gameMaster.lastUnlockedCircuit + 1));
                    }
                    //If player won, unlocks the achievement of the circuit.
                    if ( testProgress ) {
                        Debug.Log( "------ DESBLOQUEADO LOGRO DE QUEDAR PRIMERO ID: " + ( gameMaster.raceCircuit1 + 1 ) );
                        // The achievement id is the circuit index plus one, taken from
                        // raceCircuit1 in two-player games and from raceCircuit otherwise.
                        gameMaster.UnlockAchievement( ( gameMaster.TwoPlayers ) ? gameMaster.raceCircuit1 + 1 : gameMaster.raceCircuit + 1 );
                    }

                    //Setting the next track scene on Cups
                    gameManager.Cup.NextTrack();
                }
            } else {
                Debug.Log("No next track because it is not a race");
            }
        } else {
            //Setting the next track scene on Cups
            gameManager.Cup.NextTrack();
        }

        //Setting the next callStart menu if the game is not over
        if ( !gameManager.Cup.Finished ) {
            // Cup not finished: laps, next scene and stage name come from the track the cup points
            // to after NextTrack. Season championships go back to the main menu and pick the
            // preview or circuit-done menu from the training flag of the active mode.
            gameManager.Laps = gameManager.Cup.ActualTrackLaps;
            if ( !gameManager.Cup.SeasonChampionship ) {
                gameManager.NextScene = gameManager.Cup.ActualTrackScene;
            } else {
                gameManager.NextScene = DirectorUp._mainMenuScene;
            }
            gameManager.StageName = gameManager.Cup.ActualTrackName;
            if ( gameManager.Cup.SeasonChampionship ) {
                if ( gameMaster.TwoPlayers ) {
                    if ( gameMaster.isTraining1 ) {
                        gameManager.ActiveMenu = DirectorUp._championshipPreview;
                    } else {
                        gameManager.ActiveMenu = DirectorUp._championshipCircuitDone;
                    }
                } else if ( gameMaster.isTraining ) {
                    gameManager.ActiveMenu = DirectorUp._championshipPreview;
                } else {
                    gameManager.ActiveMenu = DirectorUp._championshipCircuitDone;
                }
            }
        }
        //Setting the end menus if the cup is finished
        else {
            //Setting win and lose menus

            if ( GameMaster.Instance.TwoPlayers ) {
                // The final position is the 1-based row where the human name sits after sorting,
                // so this must run after the sort. The compared strings are the ones placed in
                // names[0] and AInames[1] earlier.
                for ( int i = 0; i < playerNames.Length; i++ ) {
                    if ( playerNames[ i ].text == "Player 1" ) {
                        GameMaster.Instance.finalPosition = i + 1;
                    }
                    if ( playerNames[ i ].text == "Player 2" ) {
                        GameMaster.Instance.finalPosition2 = i + 1;
                    }
                }
            } else {
                for ( int i = 0; i < playerNames.Length; i++ ) {
                    if ( gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR ) {
                        if ( playerNames[ i ].text == ( Manager_User._currentUserNickName.Equals( "" ) ? Manager_User._pcUserName : Manager_User._currentUserNickName ) ) {
                            GameMaster.Instance.finalPosition = i + 1;
                        }
                    } else if ( playerNames[ i ].text == GameMaster.Instance.XboxName ) {
                        GameMaster.Instance.finalPosition = i + 1;
                    }
                }
            }

            //player finish all races - CHAMPION
            if ( CheckCupVictory() ) {
                //resetting everything
                if ( gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR ) {
                    // Cup won in a race game type: the cup rewinds to track 0. The previous
                    // standing takes the first circuitOrder entry (and the second for player 2)
                    // before those arrays are replaced with new zeroed arrays sized to
                    // globalPlayers.
                    gameManager.Cup.actualTrack = 0;
                    gameManager.Laps = gameManager.Cup.ActualTrackLaps;
                    if ( GameMaster.Instance.TwoPlayers ) {
                        GameMaster.Instance.previousStanding1 = gameMaster.circuitOrder1[ 0 ];
                        GameMaster.Instance.previousStanding2 = gameMaster.circuitOrder1[ 1 ];
                        GameMaster.Instance.circuitPoints1 = new int[ globalPlayers ];
                        GameMaster.Instance.circuitOrder1 = new int[ globalPlayers ];
                    } else {
                        GameMaster.Instance.previousStanding = gameMaster.circuitOrder[ 0 ];
                        GameMaster.Instance.circuitPoints = new int[ globalPlayers ];
                        GameMaster.Instance.circuitOrder = new int[ globalPlayers ];
                    }
                    // After ResetPoints, every CupPoints and PointsVariation entry is also set to
                    // 0. The loop uses the CupPoints length for both arrays.
                    GameManager.Instance.ResetPoints();
                    for ( int i = 0; i < GameManager.Instance.CupPoints.Length; i++ ) {
                        GameManager.Instance.CupPoints[ i ] = 0;
                        GameManager.Instance.PointsVariation[ i ] = 0;
                    }
                }

                // Uses a scene named Credits when DirectorUp has no credits scene name, and logs
                // an error in that case.
                string BigWin = "Credits";
                if ( DirectorUp._creditsScene != "" ) {
                    BigWin = DirectorUp._creditsScene;
                } else {
                    Debug.LogError( "Check 'creditsScene' name on DirectorUp" );
                }
                gameManager.NextScene = BigWin;
                gameManager.ActiveMenu = DirectorUp._championshipCupWin;
                Debug.Log( "GameManager: points reset" );
            } else {
                //Resetting the global player point variables
                if ( gameMaster.TwoPlayers ) {
                    // Cup lost: the existing order and point arrays are zeroed in place rather
                    // than replaced. The cup rewinds to track 0 and the lose menu is set.
                    for ( int i = 0; i < gameMaster.circuitOrder1.Length; i++ ) {
                        gameMaster.circuitOrder1[ i ] = 0;
                    }
                    for ( int i = 0; i < gameMaster.circuitPoints1.Length; i++ ) {
                        gameMaster.circuitPoints1[ i ] = 0;
                    }
                    for ( int i = 0; i < gameManager.lastPlayersOrder.Length; i++ ) {
                        gameManager.lastPlayersOrder[ i ] = 0;
                    }
                } else {
                    for ( int i = 0; i < gameMaster.circuitOrder.Length; i++ ) {
                        gameMaster.circuitOrder[ i ] = 0;
                    }
                    for ( int i = 0; i < gameMaster.circuitPoints.Length; i++ ) {
                        gameMaster.circuitPoints[ i ] = 0;
                    }
                    for ( int i = 0; i < gameManager.lastPlayersOrder.Length; i++ ) {
                        gameManager.lastPlayersOrder[ i ] = 0;
                    }
                }

                gameManager.Cup.actualTrack = 0;
                gameManager.ActiveMenu = DirectorUp._championshipCupLose;
                // If the main menu name is empty, NextScene keeps its previous value and only an
                // error is logged.
                if ( DirectorUp._mainMenuScene != "" ) {
                    gameManager.NextScene = DirectorUp._mainMenuScene;
                } else {
                    Debug.LogError( "Check 'mainMenuScene' name on DirectorUp" );
                }
            }
        }






        // Tokens are awarded only outside F1MainScene and RallyMainMenuScene, in championship mode
        // and outside training. They are added to the saved car points and then saved.
        if ( !(SceneManager.GetActiveScene().name == "F1MainScene") ) {
            if ( SceneManager.GetActiveScene().name != "RallyMainMenuScene" && !gameMaster.isTraining && !gameMaster.isTraining1 && GameManager.Instance.GameplayMode == GameMode.Championship ) {
                //scoring
                int pointsWon = 0;
                int pointsWon2 = 0;
                int pointsWon3 = 0;
                if ( !gameMaster.TwoPlayers ) {
                    // Custom tokens index TokensWinByPosition by standing - 1, so standing 3 reads
                    // entry 2. Standings past the end of the table get defaultWinTokens.
                    if ( DirectorUp._cup.useCustomWinTokens ) {

                        if ( gameMaster.previousStanding - 1 < DirectorUp._cup.TokensWinByPosition.Length ) {
                            pointsWon = DirectorUp._cup.TokensWinByPosition[ gameMaster.previousStanding - 1 ];
                        } else {
                            pointsWon = DirectorUp._cup.defaultWinTokens;
                        }

                    } else {
                        // Built-in table: standings 1-5 give 4, 6-10 give 3, 11-15 give 2 and
                        // 16-20 give 1. Any other standing, such as 0, gives 0.
                        switch ( gameMaster.previousStanding ) {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            pointsWon = 4;
                            break;
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            pointsWon = 3;
                            break;
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                            pointsWon = 2;
                            break;
                        case 16:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                            pointsWon = 1;
                            break;
                        default: break;
                        }
                    }

                    // In single-player, a racer who did not finish gets 1, whether or not the
                    // custom table is on.
                    if ( gameMaster.finishedRace == false ) //DNF case where no points and 1 token gain
                        pointsWon = 1;
                    Debug.Log( "Player won: " + pointsWon + " points" );
                    gameMaster.saveCarPoints += pointsWon;
                } else {
                    // Two-player games apply the same rules to each player, using
                    // previousStanding1 and previousStanding2.
                    if ( DirectorUp._cup.useCustomWinTokens ) {

                        if ( gameMaster.previousStanding1 - 1 < DirectorUp._cup.TokensWinByPosition.Length ) {
                            pointsWon = DirectorUp._cup.TokensWinByPosition[ gameMaster.previousStanding1 - 1 ];
                        } else {
                            pointsWon = DirectorUp._cup.defaultWinTokens;
                        }
                        if ( gameMaster.previousStanding2 - 1 < DirectorUp._cup.TokensWinByPosition.Length ) {
                            pointsWon2 = DirectorUp._cup.TokensWinByPosition[ gameMaster.previousStanding2 - 1 ];
                        } else {
                            pointsWon2 = DirectorUp._cup.defaultWinTokens;
                        }

                    } else {

                        switch ( gameMaster.previousStanding1 ) {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            pointsWon = 4;
                            break;
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            pointsWon = 3;
                            break;
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                            pointsWon = 2;
                            break;
                        case 16:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                            pointsWon = 1;
                            break;
                        default: break;
                        }
                        switch ( gameMaster.previousStanding2 ) {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            pointsWon2 = 4;
                            break;
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            pointsWon2 = 3;
                            break;
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                            pointsWon2 = 2;
                            break;
                        case 16:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                            pointsWon2 = 1;
                            break;
                        default: break;
                        }
                    }

                    // In two-player, a racer who did not finish gets defaultWinTokens when custom
                    // tokens are on, and 1 otherwise.
                    if ( gameMaster.finishedRace == false ) //DNF case where no points and 1 token gain
                        pointsWon = ( DirectorUp._cup.useCustomWinTokens ? DirectorUp._cup.defaultWinTokens : 1 );
                    gameMaster.saveCarPoints1 += pointsWon;
                    Debug.Log( "Player1 won: " + pointsWon + " points" );

                    if ( gameMaster.finishedRace2 == false ) //DNF case where no points and 1 token gain
                        pointsWon2 = ( DirectorUp._cup.useCustomWinTokens ? DirectorUp._cup.defaultWinTokens : 1 );
                    gameMaster.saveCarPoints2 += pointsWon2;
                    Debug.Log( "Player2 won: " + pointsWon2 + " points" );
                }

                // Saves after both totals are updated, so the added tokens persist.
                gameMaster.SaveData();
            }
        }
    }

    /// <summary>
    /// Makes a row's name flash by ping-ponging between white and the given color every 0.35 s of
    /// unscaled time, so it keeps flashing when the game is paused. It adds a TweenColor if the
    /// label has none and is used for the human rows.
    /// </summary>
    void AddTweenColor( Color tempColor, int i ) {

        TweenColor changeColor = playerNames[ i ].gameObject.GetComponent<TweenColor>();
        if ( changeColor == null ) {
            changeColor = playerNames[ i ].gameObject.AddComponent<TweenColor>();
        }
        changeColor.from = Color.white;
        changeColor.to = tempColor;
        changeColor.style = UITweener.Style.PingPong;
        changeColor.duration = .35f;
        changeColor.ignoreTimeScale = true;
        changeColor.enabled = true;
    }
    /// <summary>
    /// Swaps the highlight between two rows by exchanging tween target color and enabled state. A
    /// flashing human row therefore keeps flashing after its text moves. Missing tweens are added
    /// disabled, so plain rows stay plain: if only row 3 flashes and rows 3 and 1 swap, row 1
    /// flashes afterwards and row 3 stops.
    /// </summary>
    void MoveTweenColor( int from, int to ) {
        TweenColor a = playerNames[ from ].gameObject.GetComponent<TweenColor>();
        if ( a == null ) {
            a = playerNames[ from ].gameObject.AddComponent<TweenColor>();
            a.enabled = false;
        }
        TweenColor b = playerNames[ to ].gameObject.GetComponent<TweenColor>();
        if ( b == null ) {
            b = playerNames[ to ].gameObject.AddComponent<TweenColor>();
            b.enabled = false;
        }
        // Row A's color and state are kept here before being overwritten, so row B can receive
        // them.
        Color tempA = a.to; ;
        bool tempState = a.enabled;

        //On A: //Coping color B to A
        a.from = Color.white;
        a.to = b.to;
        a.style = UITweener.Style.PingPong;
        a.duration = .35f;
        a.ignoreTimeScale = true;
        a.enabled = b.enabled;


        //On B: //coping color A to B
        b.from = Color.white;
        b.to = tempA;
        b.style = UITweener.Style.PingPong;
        b.duration = .35f;
        b.ignoreTimeScale = true;
        b.enabled = tempState;

    }

    /// <summary>
    /// Reports a cup win when CupPoints[0] is at least every total among the first globalPlayers.
    /// In two-player games CupPoints[1] is checked the same way, and either one is enough. Ties
    /// count as wins, so totals [20, 20, 15] give true. The indexes are those of the GameManager
    /// array, not the sorted rows.
    /// </summary>
    bool CheckCupVictory() {
        // result starts true and is cleared by any higher total. result1 starts true only in
        // two-player games.
        bool result = true;
        bool result1 = false;

        if ( gameMaster.TwoPlayers ) {
            result1 = true;
        }
        for ( int i = 0; i < globalPlayers; i++ ) {
            if ( GameManager.Instance.CupPoints[ 0 ] < GameManager.Instance.CupPoints[ i ] ) {
                result = false;
            }
        }
        
            if ( gameMaster.TwoPlayers ) {
            for ( int i = 0; i < globalPlayers; i++ ) {
                if ( GameManager.Instance.CupPoints[ 1 ] < GameManager.Instance.CupPoints[ i ] ) {
                    result1 = false;
                }
            }
        }
        Debug.Log( "Result es " + result + " y result1 es " + result1 );
        if ( result || result1 ) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Swaps two rows: name, gain and total text, the row color on all labels, and, for Traditional
    /// non-training championships, the lastPlayersOrder entries. Number labels keep their text, so
    /// the position numbers stay in place while the racers move.
    /// </summary>
    void MovePlayerToPosition( int from, int to ) {

        // Refreshes the GameManager reference before lastPlayersOrder is read through it.
        gameManager = GameManager.Instance;

        string namesTemp = "";
        string variationTemp = "";
        string pointsTemp = "";


        namesTemp = playerNames[ from ].text as string;

        if ( pointsVariations.Length != 0 )
            variationTemp = pointsVariations[ from ].text as string;
        pointsTemp = totalPoints[ from ].text as string;

        Color color = playerNames[ from ].color;







        playerNames[ from ].text = playerNames[ to ].text as string;
        if ( pointsVariations.Length != 0 )
            pointsVariations[ from ].text = pointsVariations[ to ].text as string;
        totalPoints[ from ].text = totalPoints[ to ].text as string;

        // Every label in row from takes row to's name color. This works only because Activate
        // gives every label in a row the same color.
        playerNames[ from ].color = playerNames[ to ].color;
        if ( pointsVariations.Length != 0 )
            pointsVariations[ from ].color = playerNames[ to ].color;
        totalPoints[ from ].color = playerNames[ to ].color;
        numbers[ from ].color = playerNames[ to ].color;


        playerNames[ to ].text = namesTemp;
        if ( pointsVariations.Length != 0 )
            pointsVariations[ to ].text = variationTemp;
        totalPoints[ to ].text = pointsTemp;

        playerNames[ to ].color = color;
        if ( pointsVariations.Length != 0 )
            pointsVariations[ to ].color = color;
        totalPoints[ to ].color = color;
        numbers[ to ].color = color;


        int temp;

        // For the race game types, the order swap also needs a Traditional, non-training session
        // of the active mode. For OR, only the Traditional type is checked. Other game types leave
        // lastPlayersOrder untouched.
        switch ( gameMaster.gameType ) {
        case GameType.F1:
        case GameType.RALLY:
        case GameType.NASCAR:

            if ( gameMaster.TwoPlayers ) {
                if ( gameManager.cType == ChampionType.Traditional && !gameMaster.isTraining1 ) {
                    //if in F1, status and order by F1
                    temp = gameManager.lastPlayersOrder[ from ];
                    gameManager.lastPlayersOrder[ from ] = gameManager.lastPlayersOrder[ to ];
                    gameManager.lastPlayersOrder[ to ] = temp;
                }
            } else {
                if ( gameManager.cType == ChampionType.Traditional && !gameMaster.isTraining ) {

                    //if in F1, status and order by F1
                    temp = gameManager.lastPlayersOrder[ from ];
                    gameManager.lastPlayersOrder[ from ] = gameManager.lastPlayersOrder[ to ];
                    gameManager.lastPlayersOrder[ to ] = temp;
                }
            }
            break;
        case GameType.OR:
            if ( gameManager.cType == ChampionType.Traditional ) {
                //if in F1, status and order by F1

                temp = gameManager.lastPlayersOrder[ from ];
                gameManager.lastPlayersOrder[ from ] = gameManager.lastPlayersOrder[ to ];
                gameManager.lastPlayersOrder[ to ] = temp;
            }
            break;
        }
    }
}
