/*
 * Swaps the base's single loading and main vfx for two sequential players that collect registered
 * steps. Since MainVfx is never null, the base Update goes from the loading player straight to the
 * main player, and IsEnd follows the main player.
 */
namespace Wizard.Battle.View.Vfx
{
    public class VfxWithLoadingSequential : VfxWithLoading
    {
        readonly SequentialVfxPlayer _sequentialLoadingVfx = SequentialVfxPlayer.Create();
        readonly SequentialVfxPlayer _sequentialMainVfx    = SequentialVfxPlayer.Create();

        protected VfxWithLoadingSequential() { }
        /// <summary>
        /// Vfx passed here go only into the main player; loading steps need the register methods.
        /// </summary>
        protected VfxWithLoadingSequential(params VfxBase[] vfxCollection)
        {
            foreach (var vfx in vfxCollection)
            {
                RegisterToMainVfx(vfx);
            }
        }
        
        public override VfxBase LoadingVfx
        {
            get { return _sequentialLoadingVfx; }
        }

        public override VfxBase MainVfx
        {
            get { return _sequentialMainVfx; }
        }
        
        public void RegisterToLoadingVfx(VfxBase vfxToRegister)
        {
            _sequentialLoadingVfx.Register(vfxToRegister);
        }
        
        public void RegisterToMainVfx(VfxBase vfxToRegister)
        {
            _sequentialMainVfx.Register(vfxToRegister);
        }
        
        /// <summary>
        /// Each call adds one entry to both players: for a VfxWithLoading whose main vfx already
        /// exists, its loading goes to the loading player and its main to the main player.
        /// </summary>
        public void RegisterVfxWithLoading(VfxWithLoading vfxWithLoadingToRegister)
        {
            // One that makes its main vfx only once its loading has ended goes whole into the main part.
            _sequentialLoadingVfx.Register(vfxWithLoadingToRegister.MainVfx != null ? vfxWithLoadingToRegister.LoadingVfx : NullVfx.GetInstance());
            _sequentialMainVfx   .Register(vfxWithLoadingToRegister.MainVfx ?? vfxWithLoadingToRegister);
        }

        public static VfxWithLoadingSequential Create(params VfxBase[] mainVfxCollection)
        {
            return new VfxWithLoadingSequential(mainVfxCollection);
        }
    }
}
