// Stands in for the game server's dealer (area.gameHandler): one table run as a plain dealer, with
// no transport. Every push goes to the sink as (accessId, event, {roomId, data}), data being the
// event's JSON as a string (JsonClass.OnEvent).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Server
{
    /// <summary>A user who joined the table (seated when Seat >= 0), or the table's own player.</summary>
    public class TableUser
    {
        public string AccessId, NickName;
        public bool UsePhoto, IsStraddle, IsBot;
        public int Level, Seat = -1, Status, GiftIdx = -1;
        public ulong Coins;
        internal string[] Cards;
        internal ulong Bet, Total;
        internal bool InGame, Folded, AllIn, Acted;
    }

    public class Table
    {
        public const double TurnSeconds = 15, StreetSeconds = 1.5, HandSeconds = 4;
        /// <summary>How long the table's player takes to act.</summary>
        public double BotSeconds = 1;
        static readonly string[] Streets = { "PREFLOP", "FLOP", "TURN", "RIVER" };

        public readonly string RoomId;
        public readonly TableUser[] Seats;
        public int Sb, Bb, Ante, Level, MatchType, HandNumber;
        public ulong BuyIn;
        public string GameType = "cash";

        readonly Dictionary<string, TableUser> users = new Dictionary<string, TableUser>();
        readonly Action<string, string, object> push;
        readonly Action<double, Action> schedule;
        readonly Func<List<string>> shuffle;
        List<TableUser> hand; // the running hand, from the dealer's left: the dealer is last
        TableUser current;    // whose turn it is
        List<string> board;
        Func<bool, object> onTable; // the running hand's onTable, with or without its animation
        DateTime turnStart;
        int dealerSeat = -1, turn, turnId, street;
        ulong maxBet, lastRaise;
        bool starting, opened;

        public Table(string roomId, int capacity, int sb, int bb, int ante, ulong buyIn,
            Action<string, string, object> push, Action<double, Action> schedule, Func<List<string>> shuffle = null)
        {
            RoomId = roomId; Seats = new TableUser[capacity]; Sb = sb; Bb = bb; Ante = ante; BuyIn = buyIn;
            this.push = push; this.schedule = schedule;
            this.shuffle = shuffle ?? (() => (from r in "23456789TJQKA" from s in "hsdc" select r + "" + s).OrderBy(c => Random.Shared.Next()).ToList());
        }

        /// <summary>Asked, as each hand ends, for a dealt-in user's mission flags: onMission when one is "T".</summary>
        public Func<string, string[]> HandPlayed;

        public bool IsJoined(string accessId) { return users.ContainsKey(accessId); }
        public TableUser SeatOf(string accessId) { return Seats.FirstOrDefault(p => p != null && p.AccessId == accessId); }
        public int SeatedCount { get { return Seats.Count(p => p != null); } }

        /// <summary>OnRoomInfo as this user sees it.</summary>
        public object RoomInfo(string accessId)
        {
            TableUser u;
            users.TryGetValue(accessId, out u);
            return new { buyIn = BuyIn, capacity = Seats.Length, gameType = GameType, stake = Stake, level = Level, matchType = MatchType,
                isStraddle = u != null && u.IsStraddle, isSitting = u != null && u.Seat >= 0 };
        }

        public void Join(string accessId, string nickName, bool usePhoto, int level)
        {
            if (!users.ContainsKey(accessId))
                users[accessId] = new TableUser { AccessId = accessId, NickName = nickName, UsePhoto = usePhoto, Level = level };
            SendState(accessId);
        }

        /// <summary>onRoomInfo and onUserList to this user (onGetRoomInfo); to a joined user, the running hand as the others had it.</summary>
        public void SendState(string accessId)
        {
            Send(accessId, "onRoomInfo", RoomInfo(accessId));
            Send(accessId, "onUserList", UserList());
            TableUser u;
            if (hand == null || !users.TryGetValue(accessId, out u)) return;
            Send(accessId, "onTable", onTable(false));
            if (hand.Contains(u)) Send(accessId, "onUCard", u.Cards);
            if (street > 0) Send(accessId, "onCCard", new { isAni = false, cards = board.Take(street + 2).ToArray() });
            Send(accessId, "onRoundBetted", new { isAni = false, amt = Pot, isAnte = false });
            if (current != null) Send(accessId, "onStartBet", StartBetOf(u));
        }

        /// <summary>onJoined: the seats again, and onSit to a user seated and playing.</summary>
        public bool Joined(string accessId)
        {
            TableUser p = SeatOf(accessId);
            if (p != null && p.Status == 0) Send(accessId, "onSit", "");
            Send(accessId, "onUserList", UserList());
            return IsJoined(accessId);
        }

        /// <summary>Seats a joined user with these coins (the caller takes them from the user).</summary>
        public bool Sit(string accessId, int seatNum, ulong coins)
        {
            TableUser p;
            if (!users.TryGetValue(accessId, out p) || p.Seat >= 0 || seatNum < 0 || seatNum >= Seats.Length || Seats[seatNum] != null)
                return false;
            Seats[p.Seat = seatNum] = p;
            p.Coins = coins;
            p.Status = 0;
            if (SeatedCount == 1)
            {
                int b = Array.IndexOf(Seats, null);
                Seats[b] = new TableUser { AccessId = "bot", NickName = "Bot", IsBot = true, Level = 1, Seat = b, Coins = BuyIn };
            }
            Send(accessId, "onSit", "");
            SendAll("onUserList", UserList());
            TryStart();
            return true;
        }

        /// <summary>Leaves the table; returns the coins to give back to the user.</summary>
        public ulong Leave(string accessId)
        {
            TableUser p;
            if (!users.TryGetValue(accessId, out p)) return 0;
            users.Remove(accessId);
            if (p.Seat < 0) return 0;
            Seats[p.Seat] = null;
            p.Seat = -1;
            if (hand != null && p.InGame && !p.Folded) Act(p, "F", 0);
            SendAll("onUserList", UserList());
            return p.Coins;
        }

        public bool SitOut(string accessId)
        {
            TableUser p = SeatOf(accessId);
            if (p == null) return false;
            p.Status = 1;
            Send(accessId, "onSitOut", "");
            if (current == p) Act(p, "F", 0);
            SendAll("onUserList", UserList());
            return true;
        }

        public bool DealMeIn(string accessId)
        {
            TableUser p = SeatOf(accessId);
            if (p == null) return false;
            p.Status = 0;
            Send(accessId, "onSit", "");
            SendAll("onUserList", UserList());
            TryStart();
            return true;
        }

        /// <summary>Adds to a seated user's stack (a tournament's rebuy or add-on).</summary>
        public void AddCoins(string accessId, ulong coins)
        {
            SeatOf(accessId).Coins += coins;
            SendAll("onUserList", UserList());
            TryStart();
        }

        /// <summary>Kept for the user's next hands; returns the state now set.</summary>
        public bool SetStraddle(string accessId, bool isStraddle)
        {
            TableUser p;
            return users.TryGetValue(accessId, out p) && (p.IsStraddle = isStraddle);
        }

        public void Chat(string accessId, string chatType, string msg)
        {
            TableUser p;
            if (users.TryGetValue(accessId, out p))
                SendAll("onChat", new { nickName = p.NickName, src = accessId, chatType = chatType, msg = msg });
        }

        /// <summary>dst null: to every seat.</summary>
        public void Gift(string accessId, string dst, int idx)
        {
            foreach (TableUser p in Seats.Where(p => p != null && (dst == null || p.AccessId == dst)))
            {
                p.GiftIdx = idx;
                SendAll("onGift", new { idx = idx, src = accessId, dst = p.AccessId });
            }
        }

        /// <summary>onBetting: false when it isn't this user's turn or the action isn't allowed.</summary>
        public bool Bet(string accessId, string cmd, ulong amt)
        {
            TableUser p = SeatOf(accessId);
            return p != null && p == current && Act(p, cmd, amt);
        }

        object Stake { get { return new { sb = Sb, bb = Bb, ante = Ante }; } }
        ulong Pot { get { return hand.Aggregate(0UL, (a, p) => a + p.Total); } }

        object[] UserList()
        {
            return Seats.Select((p, i) => p == null ? (object)new { seatNum = i } : new { accessId = p.AccessId, usePhoto = p.UsePhoto,
                nickName = p.NickName, level = p.Level, coins = p.Coins, isFold = p.Folded, isAllIn = p.AllIn, isInGame = p.InGame,
                isAlive = true, seatNum = i, status = p.Status, giftIdx = p.GiftIdx }).ToArray();
        }

        void Send(string accessId, string evt, object data)
        {
            push(accessId, evt, new { roomId = RoomId, data = data as string ?? JsonConvert.SerializeObject(data) });
        }

        void SendAll(string evt, object data)
        {
            foreach (string id in users.Keys.ToList()) Send(id, evt, data);
        }

        void TryStart()
        {
            if (hand != null || starting) return;
            starting = true;
            schedule(HandSeconds, () => { starting = false; if (hand == null) StartHand(); });
        }

        void StartHand()
        {
            foreach (TableUser b in Seats.Where(p => p != null && p.IsBot && p.Coins == 0)) b.Coins = BuyIn;
            List<TableUser> active = Seats.Where(p => p != null && p.Status == 0 && p.Coins > 0).ToList();
            if (active.Count < 2) return;
            foreach (TableUser p in Seats.Where(p => p != null))
            {
                p.InGame = active.Contains(p);
                p.Folded = p.AllIn = p.Acted = false;
                p.Bet = p.Total = 0;
            }
            dealerSeat = (active.FirstOrDefault(p => p.Seat > dealerSeat) ?? active[0]).Seat;
            hand = active.Where(p => p.Seat > dealerSeat).Concat(active.Where(p => p.Seat <= dealerSeat)).ToList();
            HandNumber++;
            street = 0;
            opened = false;

            List<string> deck = shuffle();
            for (int i = 0; i < hand.Count; i++) hand[i].Cards = deck.Skip(2 * i).Take(2).ToArray();
            board = deck.Skip(2 * hand.Count).Take(5).ToList();
            int n = hand.Count, bbIdx = n == 2 ? 0 : 1;
            TableUser sb = hand[1 - bbIdx], bb = hand[bbIdx];
            TableUser straddler = n > 2 && hand[2].IsStraddle ? hand[2] : null;

            SendAll("onTableClear", new { isAni = true });
            SendAll("onUserList", UserList());
            onTable = isAni => new { handNumber = HandNumber, stake = Stake, minChips = Sb, bigBlinderId = bb.AccessId, smallBlinderId = sb.AccessId,
                dealerId = hand[n - 1].AccessId, straddlerId = straddler == null ? null : straddler.AccessId, isAni = isAni };
            SendAll("onTable", onTable(true));
            if (Ante > 0)
            {
                foreach (TableUser p in hand) { Put(p, (ulong)Ante); p.Bet = 0; }
                SendAll("onRoundBetted", new { isAni = true, amt = Pot, isAnte = true });
            }
            foreach (TableUser p in hand.Where(p => users.ContainsKey(p.AccessId))) Send(p.AccessId, "onUCard", p.Cards);
            Blind(sb, Sb);
            Blind(bb, Bb);
            if (straddler != null) Blind(straddler, 2 * Bb);
            maxBet = lastRaise = (ulong)(straddler != null ? 2 * Bb : Bb);
            turn = straddler != null ? 2 : bbIdx;
            Next();
        }

        void Put(TableUser p, ulong amt)
        {
            amt = Math.Min(amt, p.Coins);
            p.Coins -= amt;
            p.Bet += amt;
            p.Total += amt;
            p.AllIn = p.Coins == 0;
        }

        void Blind(TableUser p, int amt)
        {
            Put(p, (ulong)amt);
            SendAll("onBetted", new { accessId = p.AccessId, amt = p.Bet, cmd = "D", buyInCoins = p.Coins, isAni = true });
        }

        /// <summary>The next player who still has to act, or the street's end.</summary>
        void Next()
        {
            for (int k = 1; k <= hand.Count; k++)
            {
                TableUser p = hand[(turn + k) % hand.Count];
                if (!p.Folded && !p.AllIn && (!p.Acted || p.Bet < maxBet))
                {
                    turn = (turn + k) % hand.Count;
                    StartBet(p);
                    return;
                }
            }
            EndRound();
        }

        void StartBet(TableUser p)
        {
            int id = ++turnId;
            current = p;
            turnStart = DateTime.UtcNow;
            if (p.Status == 1) { Act(p, "F", 0); return; }
            ulong toCall = maxBet - p.Bet;
            foreach (TableUser u in users.Values.ToList()) Send(u.AccessId, "onStartBet", StartBetOf(u));
            // the table's player checks or calls; a user who lets the time run out checks or folds
            schedule(p.IsBot ? BotSeconds : TurnSeconds, () =>
            {
                if (turnId == id) Act(p, toCall == 0 ? "C" : p.IsBot ? "L" : "F", 0);
            });
        }

        /// <summary>onStartBet of the current turn as this user sees it.</summary>
        object StartBetOf(TableUser u)
        {
            TableUser p = current;
            ulong toCall = maxBet - p.Bet, minRaise = toCall + lastRaise;
            // times in ms; totalPot: the pot once called, so that the raise slider's bands start at or above raiseAmt
            return new { accessId = p.AccessId, showCheck = toCall == 0, callAmt = toCall < p.Coins ? toCall : 0,
                maxCallAmt = maxBet, raiseAmt = p.Coins > minRaise ? minRaise : 0, allInAmt = p.Coins > minRaise ? 0 : p.Coins,
                myBettedAmt = u.Bet, leftTime = (int)Math.Max(0, TurnSeconds * 1000 - (DateTime.UtcNow - turnStart).TotalMilliseconds),
                betTime = (int)(TurnSeconds * 1000), totalPot = Pot + toCall };
        }

        /// <summary>cmd F fold, C check, L call, A all-in, R bet/raise by amt coins put in now.</summary>
        bool Act(TableUser p, string cmd, ulong amt)
        {
            ulong toCall = maxBet - p.Bet, put = 0;
            switch (cmd)
            {
                case "F": p.Folded = true; break;
                case "C": if (toCall > 0) return false; break;
                case "L": put = toCall; if (toCall == 0) cmd = "C"; break;
                case "A": put = p.Coins; break;
                case "R": put = Math.Max(amt, toCall + lastRaise); break;
                default: return false;
            }
            Put(p, put);
            if (p.AllIn && put > 0) cmd = "A";
            if (p.Bet > maxBet)
            {
                lastRaise = Math.Max(lastRaise, p.Bet - maxBet);
                maxBet = p.Bet;
            }
            p.Acted = true;
            bool wasTurn = p == current;
            if (wasTurn) { current = null; turnId++; }
            SendAll("onBetted", new { accessId = p.AccessId, amt = p.Bet, cmd = cmd, buyInCoins = p.Coins, isAni = true });
            if (hand.Count(x => !x.Folded) == 1) EndRound();
            else if (wasTurn) Next();
            return true;
        }

        void EndRound()
        {
            foreach (TableUser p in hand) { p.Bet = 0; p.Acted = false; }
            SendAll("onRoundBetted", new { isAni = true, amt = Pot, isAnte = false });
            List<TableUser> live = hand.Where(p => !p.Folded).ToList();
            if (live.Count == 1 || street == 3) { Showdown(live); return; }
            if (!opened && live.Count(p => !p.AllIn) <= 1)
            {
                opened = true;
                SendAll("onOpenCard", live.Select(p => new { accessId = p.AccessId, cards = p.Cards }).ToArray());
            }
            street++;
            maxBet = 0;
            lastRaise = (ulong)Bb;
            SendAll("onRound", new { round = Streets[street] });
            SendAll("onCCard", new { isAni = true, cards = board.Take(street + 2).ToArray() });
            List<TableUser> h = hand;
            if (opened) schedule(StreetSeconds, () => { if (hand == h) EndRound(); });
            else { turn = hand.Count - 1; Next(); }
        }

        /// <summary>Pays each pot (main, then side pots by all-in level) to its best hands; a tie splits it.</summary>
        void Showdown(List<TableUser> live)
        {
            var value = new Dictionary<TableUser, int>();
            var best = new Dictionary<TableUser, string[]>();
            foreach (TableUser p in live)
            {
                string[] five = new string[0];
                value[p] = live.Count > 1 ? HandsEvaluator.Value(p.Cards.Concat(board).ToArray(), out five) : 0;
                best[p] = five;
            }
            var potList = new List<object[]>();
            var won = new List<TableUser>[2] { new List<TableUser>(), new List<TableUser>() };
            List<ulong> levels = live.Select(p => p.Total).Distinct().OrderBy(t => t).ToList();
            for (int i = 0; i < levels.Count; i++)
            {
                ulong cap = i == levels.Count - 1 ? ulong.MaxValue : levels[i], prev = i == 0 ? 0 : levels[i - 1];
                ulong amount = hand.Aggregate(0UL, (a, p) => a + Math.Min(p.Total, cap) - Math.Min(p.Total, prev));
                List<TableUser> eligible = live.Where(p => p.Total >= levels[i]).ToList();
                int top = eligible.Max(p => value[p]);
                List<TableUser> winners = eligible.Where(p => value[p] == top).ToList();
                ulong share = amount / (ulong)winners.Count, odd = amount % (ulong)winners.Count;
                potList.Add(winners.Select((p, k) =>
                {
                    ulong gain = share + (k < (int)odd ? 1UL : 0UL);
                    p.Coins += gain;
                    won[i == 0 ? 0 : 1].Add(p);
                    return (object)new { accessId = p.AccessId, nickName = p.NickName, gainAmt = gain, isMainPot = i == 0 };
                }).ToArray());
            }
            SendAll("onShowdown", new
            {
                handNumber = HandNumber,
                resultCards = live.Select(p => new { accessId = p.AccessId, cards = live.Count > 1 ? p.Cards : new string[0],
                    isWinner = won[0].Contains(p) || won[1].Contains(p), isMainPotWinner = won[0].Contains(p), playingCards = best[p],
                    description = live.Count > 1 ? HandsEvaluator.getStrength(p.Cards.Concat(board).ToArray()).ToString().Replace('_', ' ') : "" }).ToArray(),
                potList = potList,
                rake = 0
            });
            foreach (TableUser p in hand.Where(p => users.ContainsKey(p.AccessId)))
            {
                string[] flags = HandPlayed == null ? null : HandPlayed(p.AccessId);
                if (flags != null && flags.Contains("T")) Send(p.AccessId, "onMission", flags);
            }
            hand = null;
            current = null;
            turnId++;
            TryStart();
        }
    }
}
