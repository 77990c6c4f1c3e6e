/* Stand-in for the native billing library "sfunityoffline": each entry point the game calls hands its call on to the managed billing stand-in (the Billing class), which binds itself here through sf_stub_bind. */
#include <stddef.h>

typedef void (*sf_context_fn)(void *context);
typedef void (*sf_exit_ui_fn)(void *context, const char *gameObject, const char *method);
typedef void (*sf_pay_fn)(void *context, const char *id, const char *gameObject, const char *method);
typedef void (*sf_set_paid_fn)(void *context, const char *id);

static sf_context_fn on_init_handler;
static sf_context_fn on_exit_handler;
static sf_exit_ui_fn on_exit_ui_handler;
static sf_pay_fn pay_handler;
static sf_set_paid_fn set_paid_handler;

void sf_stub_bind(sf_context_fn on_init, sf_context_fn on_exit, sf_exit_ui_fn on_exit_ui,
                  sf_pay_fn pay, sf_set_paid_fn set_paid)
{
    on_init_handler = on_init;
    on_exit_handler = on_exit;
    on_exit_ui_handler = on_exit_ui;
    pay_handler = pay;
    set_paid_handler = set_paid;
}

void onInit(void *context)
{
    if (on_init_handler != NULL) on_init_handler(context);
}

void onExit(void *context)
{
    if (on_exit_handler != NULL) on_exit_handler(context);
}

void onExitWithUI(void *context, const char *gameObject, const char *runtimeScriptMethod)
{
    if (on_exit_ui_handler != NULL) on_exit_ui_handler(context, gameObject, runtimeScriptMethod);
}

void pay(void *context, const char *id, const char *gameObject, const char *runtimeScriptMethod)
{
    if (pay_handler != NULL) pay_handler(context, id, gameObject, runtimeScriptMethod);
}

void setPaid(void *context, const char *id)
{
    if (set_paid_handler != NULL) set_paid_handler(context, id);
}
