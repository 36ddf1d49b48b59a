// A message shown over the board; Activate returns how long it shows.
public interface IGameMessage
{
    float Activate();
}
