// Other names of one skin class, shared by both programs: each resolves to the fullest.
global using RealComBaseForm = MelsaRia.VallaZaForm.VallaZaBaseForm;
global using RealComMainBaseForm = MelsaRia.VallaZaForm.VallaZaMainBaseForm;
