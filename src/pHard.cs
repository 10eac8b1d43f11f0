public class pHard : pBlock {
}
