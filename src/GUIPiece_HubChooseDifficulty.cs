public class GUIPiece_HubChooseDifficulty : GUIPiece
{
}
